/*
 * Registers the AutoMapper maps for manual PLC data records: add model to entity, and entity to
 * and from the update model.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels;
using SysaTro.Module.WCS.Domain.plcdatainsert;

namespace SysaTro.Module.WCS.Application.plcdatainsertService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<plcdatainsertAddModel, plcdatainsertEntity>();
            cfg.CreateMap<plcdatainsertEntity, plcdatainsertUpdateModel>();
            // Update uses this map to copy an edited model onto the entity it has just loaded.
            cfg.CreateMap<plcdatainsertUpdateModel, plcdatainsertEntity>();
        }
    }
}
