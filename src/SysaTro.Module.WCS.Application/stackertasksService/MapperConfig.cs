/*
 * Registers the AutoMapper maps that carry stacker task data between add and update view models,
 * domain entities, log models, the external response and report types, and the generic execute
 * task. Bind only adds maps to the expression it is given. Members without a ForMember rule are
 * filled by AutoMapper's same-name convention. The execute task map also splits dash-separated
 * position codes into row, column and layer.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;
using System;

using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.stackertasks;
using SysaTro.Module.WCS.Domain.stackertasks.Models;

namespace SysaTro.Module.WCS.Application.stackertasksService
{
    public class MapperConfig : IMapperConfig
    {
        public void Bind(IMapperConfigurationExpression cfg)
        {
            /// 用于输入的实体=》模型 
            cfg.CreateMap<SysaTro.Module.WCS.Application.stackertasksService.ViewModels.stackertasksAddModel, SysaTro.Module.WCS.Domain.stackertasks.stackertasksEntity>();

            /// 用于输出的实体=》模型 
            cfg.CreateMap<SysaTro.Module.WCS.Domain.stackertasks.stackertasksEntity, SysaTro.Module.WCS.Application.stackertasksService.ViewModels.stackertasksUpdateModel>();

            /// 实体=》模型 
            cfg.CreateMap<SysaTro.Module.WCS.Application.stackertasksService.ViewModels.stackertasksUpdateModel, SysaTro.Module.WCS.Domain.stackertasks.stackertasksEntity>();

           // These maps turn live request and stacker task entities into add models for their log
           // tables.
           cfg.CreateMap<requesttasksEntity, SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels.requesttaskslogAddModel>();
            cfg.CreateMap<stackertasksEntity, SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels.stackertaskslogAddModel>();
            // The incoming response names two fields differently, so those are mapped by hand and
            // the rest by matching names.
            cfg.CreateMap<responseStackerTasks, stackertasksEntity>()
              .ForMember(dest => dest.whsChannel, opt => opt.MapFrom(src => src.channelCode))
              .ForMember(dest => dest.areaId, opt => opt.MapFrom(src => src.wareHouse));

            // posCode and targetPos are read as row-column-layer, so "3-12-5" gives row "3",
            // column "12" and layer "5". A code with fewer than two dashes makes the index lookup
            // fail, and the map throws.
            cfg.CreateMap<stackertasksEntity, executetasksEntity>()
              .ForMember(dest => dest.facilityType, opt => opt.MapFrom(src => FacilityType.Stacker)) // 设备类型
              .ForMember(dest => dest.facilityTaskType, opt => opt.MapFrom(src => src.taskType)) // 任务类型
              .ForMember(dest => dest.sourceStation, opt => opt.MapFrom(src => src.posCode)) // 起点货位硬件编号
              .ForMember(dest => dest.targetStation, opt => opt.MapFrom(src => src.targetPos)) // 目的货位硬件编号
              .ForMember(dest => dest.sourceRow, opt => opt.MapFrom(src => src.posCode.Split('-')[0]))
              .ForMember(dest => dest.sourceColumn, opt => opt.MapFrom(src => src.posCode.Split('-')[1]))
              .ForMember(dest => dest.sourceLayer, opt => opt.MapFrom(src => src.posCode.Split('-')[2]))
              .ForMember(dest => dest.targetRow, opt => opt.MapFrom(src => src.targetPos.Split('-')[0]))
              .ForMember(dest => dest.targetColumn, opt => opt.MapFrom(src => src.targetPos.Split('-')[1]))
              .ForMember(dest => dest.targetLayer, opt => opt.MapFrom(src => src.targetPos.Split('-')[2]));

            // reqSource and taskState are fixed constants here and do not come from the source
            // entity.
            cfg.CreateMap<stackertasksEntity, reportStackerTask>()
              .ForMember(dest => dest.reqSource, opt => opt.MapFrom(src => "TrWCS"))
              .ForMember(dest => dest.refTaskId, opt => opt.MapFrom(src => src.taskId))
              .ForMember(dest => dest.taskState, opt => opt.MapFrom(src => "1"));

            // Copies stacker task query filters onto the log query model so the same criteria can
            // search the log.
            cfg.CreateMap<stackertasksQueryModel, SysaTro.Module.WCS.Domain.stackertaskslog.Models.stackertaskslogQueryModel> ();
            cfg.CreateMap<SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels.stackertaskslogAddModel, SysaTro.Module.WCS.Domain.stackertaskslog.stackertaskslogEntity>();
            cfg.CreateMap<SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels.requesttaskslogAddModel, SysaTro.Module.WCS.Domain.requesttaskslog.requesttaskslogEntity>();
        }
    }
}
