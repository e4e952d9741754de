/*
 * Registers the AutoMapper maps for the task execution log. The add model maps to the entity for
 * inserts, and the entity and update model map both ways for edit loading and updates.
 */
using SysaTro.Lib.Mapper.AutoMapper;
using AutoMapper;
using SysaTro.Module.WCS.Domain.executetaskslog;
using SysaTro.Module.WCS.Application.executetaskslogService.ViewModels;

namespace SysaTro.Module.WCS.Application.executetaskslogService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<executetaskslogAddModel, executetaskslogEntity>();

            cfg.CreateMap<executetaskslogEntity, executetaskslogUpdateModel>();
            cfg.CreateMap<executetaskslogUpdateModel, executetaskslogEntity>();
        }
    }
}
