/*
 * Registers AutoMapper maps for request-task history. Add models convert into log entities, and
 * log entities convert to and from update models, which supports the log service's load-then-save
 * editing.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;

namespace SysaTro.Module.WCS.Application.requesttaskslogService
{
    /// <summary>
    /// 映射配置
    /// </summary>
    public class MapperConfig : IMapperConfig
    {
        /// <summary>
        /// 绑定映射关系
        /// </summary>
        /// <param name="cfg"></param>
        public void Bind(IMapperConfigurationExpression cfg)
        {
            // Members map by matching name, and taskType, containerType and package are
            // non-nullable on the add model, so the entity always receives a value for them.
            cfg.CreateMap<requesttaskslogAddModel, requesttaskslogEntity>();
            cfg.CreateMap<requesttaskslogEntity, requesttaskslogUpdateModel>();
            cfg.CreateMap<requesttaskslogUpdateModel, requesttaskslogEntity>();
        }
    }
}
