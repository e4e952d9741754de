/*
 * Registers the AutoMapper maps that turn conveyor tasks into add/update models, history records,
 * execute-task entities, report messages and stacker request messages, and turn conveyor responses
 * and stacker requests into entities. Members are matched by name except where ForMember overrides
 * them with a constant, the current time or a differently named source member. The report map
 * reads DateTime.Now on each Map call, not once when the map is registered.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain.conveyortasks;
using SysaTro.Module.WCS.Application.conveyortasksService;
using SysaTro.Module.WCS.Application.conveyortasksService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using System;
using SysaTro.Module.WCS.Domain.executetasks;
namespace SysaTro.Module.WCS.Application.conveyortasksService
{
    /// <summary>
    /// 配置特性
    /// </summary>
    public class MapperConfig : IMapperConfig
    {
        /// <summary>
        /// Each CreateMap adds one source-to-destination pair to cfg. Pairs are one-way, so the
        /// reverse direction needs its own entry, as the update model pairs show.
        /// </summary>
        public void Bind(IMapperConfigurationExpression cfg)
        {
            // Creation path: the members of the add model are copied onto a new entity by name.
            cfg.CreateMap<conveyortasksAddModel, conveyortasksEntity>();
            cfg.CreateMap<conveyortasksEntity, conveyortasksUpdateModel>();
            // Update model back to entity, for copying edited values onto a stored task.
            cfg.CreateMap<conveyortasksUpdateModel, conveyortasksEntity>();

            //输送线任务送箱库/取箱库
            cfg.CreateMap<responseConveyorTasks, conveyortasksEntity>()
            .ForMember(dest => dest.taskType, opt => opt.MapFrom(src => TaskType.送箱库));

            // Copies a request task into a history add model by name, with no overrides.
            cfg.CreateMap<requesttasksEntity, requesttaskslogAddModel>();
            //输送线任务转历史
            cfg.CreateMap<conveyortasksEntity, conveyortaskslogAddModel>();
            //输送线任务下发报文
            cfg.CreateMap<conveyortasksEntity, reportConveyorTask>()
            .ForMember(dest => dest.reqSource, opt => opt.MapFrom(src => "TrWCS"))
            .ForMember(dest => dest.refTaskId, opt => opt.MapFrom(src => src.taskId))
            .ForMember(dest => dest.dateTime, opt => opt.MapFrom(src => DateTime.Now));
            //输送线任务转WCS会话
            cfg.CreateMap<conveyortasksEntity, executetasksEntity>()
            .ForMember(dest => dest.facilityType, opt => opt.MapFrom(src => FacilityType.输送线))
            .ForMember(dest => dest.facilityTaskType, opt => opt.MapFrom(src => TaskType.送箱库))
            .ForMember(dest => dest.sourceStation, opt => opt.MapFrom(src => src.startPoint))
            .ForMember(dest => dest.targetStation, opt => opt.MapFrom(src => src.endPoint));
            //输送线任务下发报文
            cfg.CreateMap<conveyortasksEntity, requestStackerTasks>()
            .ForMember(dest => dest.reqSource, opt => opt.MapFrom(src => "TrWCS"))
            .ForMember(dest => dest.refTaskId, opt => opt.MapFrom(src => src.taskId))
            .ForMember(dest => dest.startPoint, opt => opt.MapFrom(src => src.endPoint));

            // Copies the matching filter members from the task query model into the history query
            // model.
            cfg.CreateMap<conveyortasksQueryModel, conveyortaskslogQueryModel>();
            // The history service's MapperConfig registers the same pair as well.
            cfg.CreateMap<conveyortaskslogAddModel, conveyortaskslogEntity>();

            // Turns a request-history add model into its entity by name.
            cfg.CreateMap<requesttaskslogAddModel, requesttaskslogEntity>();

            // Chained after the earlier requestStackerTasks map, a conveyor task with endPoint "B"
            // becomes a stacker request with startPoint "B". It then becomes a request task with
            // station "B" and taskType 堆垛机取箱库.
            cfg.CreateMap<requestStackerTasks, requesttasksEntity>()
            .ForMember(dest => dest.taskType, opt => opt.MapFrom(src => TaskRequestType.堆垛机取箱库))
            .ForMember(dest => dest.station, opt => opt.MapFrom(src => src.startPoint));
            // Mirrors the conveyortasksEntity-to-requestStackerTasks map for a history entity. A
            // request built from either record therefore carries the same reqSource, refTaskId and
            // startPoint.
            cfg.CreateMap<conveyortaskslogEntity, requestStackerTasks>()
            .ForMember(dest => dest.reqSource, opt => opt.MapFrom(src => "TrWCS"))
            .ForMember(dest => dest.refTaskId, opt => opt.MapFrom(src => src.taskId))
            .ForMember(dest => dest.startPoint, opt => opt.MapFrom(src => src.endPoint));

        }
    }
}
