/*
 * Registers the AutoMapper maps for stations: add model to entity for creation, and entity to
 * update model and back, so edits can be loaded and then written onto an entity.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Application.stationService.ViewModels;

namespace SysaTro.Module.WCS.Application.stationService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<stationAddModel, stationEntity>();
            cfg.CreateMap<stationEntity, stationUpdateModel>();
            cfg.CreateMap<stationUpdateModel, stationEntity>();
        }
    }
}
