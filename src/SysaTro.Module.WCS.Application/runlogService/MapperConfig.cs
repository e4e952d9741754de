/*
 * Registers the AutoMapper maps the run log service uses: add model to entity for inserts, entity
 * to update model for Edit, and update model back for Update.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.runlogService.ViewModels;
using SysaTro.Module.WCS.Domain.runlog;

namespace SysaTro.Module.WCS.Application.runlogService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<runlogAddModel, runlogEntity>();
            cfg.CreateMap<runlogEntity, runlogUpdateModel>();
            cfg.CreateMap<runlogUpdateModel, runlogEntity>();
        }
    }
}
