/*
 * Registers the AutoMapper maps for equipment. The add model maps to the entity for inserts. The
 * entity and the update model map both ways, so the edit form can be loaded and changes applied.
 */
using SysaTro.Lib.Mapper.AutoMapper;
using AutoMapper;
using SysaTro.Module.WCS.Domain.equipment;
using SysaTro.Module.WCS.Application.equipmentService.ViewModels;

namespace SysaTro.Module.WCS.Application.equipmentService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<equipmentAddModel, equipmentEntity>();

            cfg.CreateMap<equipmentEntity, equipmentUpdateModel>();
            cfg.CreateMap<equipmentUpdateModel, equipmentEntity>();
        }
    }
}
