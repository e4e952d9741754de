/*
 * Registers the AutoMapper maps for station PLC data types: add model to entity, and entity to
 * update model and back, so a record can be loaded for editing and the edits copied onto it.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.stationplctype;
using SysaTro.Module.WCS.Application.stationplctypeService.ViewModels;

namespace SysaTro.Module.WCS.Application.stationplctypeService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<stationplctypeAddModel, stationplctypeEntity>();
            cfg.CreateMap<stationplctypeEntity, stationplctypeUpdateModel>();
            cfg.CreateMap<stationplctypeUpdateModel, stationplctypeEntity>();
        }
    }
}
