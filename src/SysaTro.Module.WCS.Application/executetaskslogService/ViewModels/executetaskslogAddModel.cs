using System.ComponentModel.DataAnnotations;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.executetaskslogService.ViewModels
{
    /// <summary>
    /// Input for logging one device task step, mapped onto executetaskslogEntity unchanged. Source
    /// and target row, column, layer and depth are all strings, so no range or number check happens
    /// here. The enum fields are nullable so a caller may omit them. taskId names the overall task,
    /// while facilityTaskId names the device's own task, and the two are kept separately.
    /// </summary>
    public class executetaskslogAddModel
    {
        /// <summary>
        /// 设备任务Id
        /// </summary>
        public string facilityTaskId { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public FacilityType? facilityType { get; set; }

        /// <summary>
        /// 设备任务类型
        /// </summary>
        public TaskType? facilityTaskType { get; set; }

        /// <summary>
        /// 任务Id
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 区域Id
        /// </summary>
        public int? areaId { get; set; }

        /// <summary>
        /// 通道号
        /// </summary>
        public string whsChannel { get; set; }

        /// <summary>
        /// 容器条码
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 目前站点
        /// </summary>
        public string currentStation { get; set; }

        /// <summary>
        /// 执行位置
        /// </summary>
        public string facilityNo { get; set; }

        /// <summary>
        /// 源站点
        /// </summary>
        public string sourceStation { get; set; }

        /// <summary>
        /// 源座标名称
        /// </summary>
        public string sourceName { get; set; }

        /// <summary>
        /// 源排
        /// </summary>
        public string sourceRow { get; set; }

        /// <summary>
        /// 源列
        /// </summary>
        public string sourceColumn { get; set; }

        /// <summary>
        /// 源层
        /// </summary>
        public string sourceLayer { get; set; }

        /// <summary>
        /// 源深度
        /// </summary>
        public string sourceDepth { get; set; }

        /// <summary>
        /// 目标站点
        /// </summary>
        public string targetStation { get; set; }

        /// <summary>
        /// 目标座标名称
        /// </summary>
        public string targetName { get; set; }

        /// <summary>
        /// 目标排
        /// </summary>
        public string targetRow { get; set; }

        /// <summary>
        /// 目标列
        /// </summary>
        public string targetColumn { get; set; }

        /// <summary>
        /// 目标层
        /// </summary>
        public string targetLayer { get; set; }

        /// <summary>
        /// 目标深度
        /// </summary>
        public string targetDepth { get; set; }

        /// <summary>
        /// 其他信息
        /// </summary>
        public string otherField { get; set; }

        /// <summary>
        /// 状态类型
        /// </summary>
        public FacilityTaskExcuteState? facilityTaskState { get; set; }

        /// <summary>
        /// 任务备注
        /// </summary>
        public string facilityTaskRemark { get; set; }
    }
}
