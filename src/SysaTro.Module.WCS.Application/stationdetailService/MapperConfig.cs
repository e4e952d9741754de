/*
 * Registers the AutoMapper maps the station-detail service uses: the add model to the entity for
 * Add, and the entity to and from the update model for Edit and Update.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.stationdetailService.ViewModels;
using SysaTro.Module.WCS.Domain.stationdetail;

namespace SysaTro.Module.WCS.Application.stationdetailService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<stationdetailAddModel, stationdetailEntity>();
            cfg.CreateMap<stationdetailEntity, stationdetailUpdateModel>();
            cfg.CreateMap<stationdetailUpdateModel, stationdetailEntity>();
        }
    }

}
