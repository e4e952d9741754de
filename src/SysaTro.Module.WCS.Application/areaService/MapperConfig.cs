/*
 * Registers the AutoMapper maps for the area service: add model to entity on create, entity to
 * update model for Edit, update model onto entity for Update.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.areaService.ViewModels;
using SysaTro.Module.WCS.Domain.area;
using SysaTro.Module.WCS.Domain.area.Models;

namespace SysaTro.Module.WCS.Application.areaService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<areaAddModel, areaEntity>();
            cfg.CreateMap<areaEntity, areaUpdateModel>();
            cfg.CreateMap<areaUpdateModel, areaEntity>();
        }
    }
}
