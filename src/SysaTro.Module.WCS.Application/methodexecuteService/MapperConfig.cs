/*
 * Registers the maps the method execution service uses: add model to entity for inserts, entity to
 * update model for editing, and update model back onto an entity.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.methodexecuteService.ViewModels;
using SysaTro.Module.WCS.Domain.methodexecute;

namespace SysaTro.Module.WCS.Application.methodexecuteService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<methodexecuteAddModel, methodexecuteEntity>();
            cfg.CreateMap<methodexecuteEntity, methodexecuteUpdateModel>();
            cfg.CreateMap<methodexecuteUpdateModel, methodexecuteEntity>();
        }
    }
}
