/*
 * Registers three one-way AutoMapper maps for history records, which the history service uses to
 * create, load and update them.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using SysaTro.Module.WCS.Application.conveyortaskslogService;
using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;
namespace SysaTro.Module.WCS.Application.conveyortaskslogService
{
    /// <summary>
    /// 配置特性
    /// </summary>
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<conveyortaskslogAddModel, conveyortaskslogEntity>();
            // Edit uses this map to return a stored entity in update-model form.
            cfg.CreateMap<conveyortaskslogEntity, conveyortaskslogUpdateModel>();
            // Update uses this map to copy model values onto the loaded entity.
            cfg.CreateMap<conveyortaskslogUpdateModel, conveyortaskslogEntity>();
        }
    }
}
