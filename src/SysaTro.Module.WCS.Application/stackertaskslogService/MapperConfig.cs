/*
 * Registers the AutoMapper maps for the stacker task history service: add model to entity on
 * insert, entity to update model when loading a record for editing, and update model back to
 * entity on save.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.stackertaskslog;

namespace SysaTro.Module.WCS.Application.stackertaskslogService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<stackertaskslogAddModel, stackertaskslogEntity>();
            cfg.CreateMap<stackertaskslogEntity, stackertaskslogUpdateModel>();
            cfg.CreateMap<stackertaskslogUpdateModel, stackertaskslogEntity>();
        }
    }
}
