/*
 * Registers AutoMapper maps for task requests. These include the CRUD maps between view models and
 * requesttasksEntity and maps from the incoming taskRequestModel into several request shapes and
 * the entity. It also registers maps that carry requests into the request-task log module's query,
 * add and entity types.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttasks.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System;

namespace SysaTro.Module.WCS.Application.requesttasksService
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
            cfg.CreateMap<requesttasksAddModel, requesttasksEntity>();
            cfg.CreateMap<requesttasksEntity, requesttasksUpdateModel>();
            cfg.CreateMap<requesttasksUpdateModel, requesttasksEntity>();

            // For conveyor and stacker requests the incoming station becomes startPoint, and
            // reqTime is set to DateTime.Now each time a mapping runs instead of being copied from
            // the source.
            cfg.CreateMap<taskRequestModel, requestConveyorTasks> ().ForMember(dest => dest.reqTime, opt => opt.MapFrom(src => DateTime.Now))
                .ForMember(dest => dest.startPoint, opt => opt.MapFrom(src => src.station));
            cfg.CreateMap<taskRequestModel,requesttasksEntity>();
            cfg.CreateMap<taskRequestModel, requestStackerTasks>().ForMember(dest => dest.reqTime, opt => opt.MapFrom(src => DateTime.Now))
                .ForMember(dest=>dest.startPoint,opt=>opt.MapFrom(src=>src.station));
            cfg.CreateMap<taskRequestModel, requesttasksEntity>();
            // Executed stacker requests get only the mapping-time reqTime; every other member maps
            // by matching name, with no station rename.
            cfg.CreateMap<taskRequestModel, requestStackerTasksExecute>().ForMember(dest => dest.reqTime, opt => opt.MapFrom(src => DateTime.Now));
            // These three maps let a request's query model reach the log query model and a request
            // entity pass through the log add model into a log entity.
            cfg.CreateMap<requesttasksQueryModel, SysaTro.Module.WCS.Domain.requesttaskslog.Models.requesttaskslogQueryModel>();
            cfg.CreateMap<requesttasksEntity, SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels.requesttaskslogAddModel>();
            cfg.CreateMap<SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels.requesttaskslogAddModel, SysaTro.Module.WCS.Domain.requesttaskslog.requesttaskslogEntity>();

            // Split-container requests take the station as targetPoint instead of startPoint,
            // again with reqTime set at mapping time.
            cfg.CreateMap<taskRequestModel, requestSplitContainer>().ForMember(dest => dest.reqTime, opt => opt.MapFrom(src => DateTime.Now))
                .ForMember(dest => dest.targetPoint, opt => opt.MapFrom(src => src.station));
        }
    }
}
