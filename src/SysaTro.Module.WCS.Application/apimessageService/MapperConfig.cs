/*
 * Registers the AutoMapper maps the API message service needs: add model to entity for creating
 * rows, and both directions between entity and update model for loading and saving edits.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.apimessageService.ViewModels;
using SysaTro.Module.WCS.Domain.apimessage;
using SysaTro.Module.WCS.Domain.apimessage.Models;

namespace SysaTro.Module.WCS.Application.apimessageService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<apimessageAddModel, apimessageEntity>();
            cfg.CreateMap<apimessageEntity, apimessageUpdateModel>();
            cfg.CreateMap<apimessageUpdateModel, apimessageEntity>();
        }
    }
}
