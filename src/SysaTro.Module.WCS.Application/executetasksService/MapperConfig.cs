/*
 * Registers the AutoMapper maps that turn an add model into a new entity and convert between an
 * entity and the update model in both directions.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.executetasksService.ViewModels;
using SysaTro.Module.WCS.Domain.executetasks;

namespace SysaTro.Module.WCS.Application.executetasksService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<executetasksAddModel, executetasksEntity>();
            cfg.CreateMap<executetasksEntity, executetasksUpdateModel>();
            cfg.CreateMap<executetasksUpdateModel, executetasksEntity>();
        }
    }
}
