using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.conveyortaskslog
{
    /// <summary>
    /// 输送线任务历史表
    /// </summary>
    public class conveyortaskslogEntity : EntityBase
    {
        /// <summary>
        /// 请求来源
        /// </summary>
        public string reqSource { get; set; }

        /// <summary>
        /// 任务编号
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 关联任务号
        /// </summary>
        public string refTaskId { get; set; }

        /// <summary>
        /// 容器编号
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public TaskState? taskState { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public TaskType? taskType { get; set; }

        /// <summary>
        /// 起点实际
        /// </summary>
        public string startPoint { get; set; }

        /// <summary>
        /// 终点实际
        /// </summary>
        public string endPoint { get; set; }

        /// <summary>
        /// 备用1
        /// </summary>
        public string define1 { get; set; }

        /// <summary>
        /// 备用2
        /// </summary>
        public string define2 { get; set; }

        /// <summary>
        /// 设备任务ID
        /// </summary>
        public string facilityTaskId { get; set; }

        /// <summary>
        /// 设备任务状态
        /// </summary>
        public FacilityTaskState? facilityTaskState { get; set; }

        /// <summary>
        /// 设备任务备注
        /// </summary>
        public string facilityTaskRemark { get; set; }

        /// <summary>
        /// 异常标志
        /// </summary>
        public string exceptionFlag { get; set; }

    
    }
}
