using SysaTro.Module.WCS.Domain.EnumCommon;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.executetasksService.ViewModels
{
    /// <summary>
    /// Fields shared by adding and updating an execute task. Every member is nullable or a
    /// reference type, so any field can be left unset and arrives as null.
    /// </summary>
    public class executetasksAddModel
    {
        /// <summary>
        /// 设备任务ID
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
        /// 业务ID
        /// </summary>
        public string taskId { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        public int? areaId { get; set; }
        /// <summary>
        /// 穿梭车
        /// </summary>
        public string whsChannel { get; set; }
        /// <summary>
        /// 容器码
        /// </summary>
        public string containerCode { get; set; }
        /// <summary>
        /// 当前站点
        /// </summary>
        public string currentStation { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string facilityNo { get; set; }
        /// <summary>
        /// 起始站点
        /// </summary>
        public string sourceStation { get; set; }
        /// <summary>
        /// 起始名称
        /// </summary>
        public string sourceName { get; set; }
        /// <summary>
        /// 起始排
        /// </summary>
        public string sourceRow { get; set; }
        /// <summary>
        /// 起始列
        /// </summary>
        public string sourceColumn { get; set; }
        /// <summary>
        /// 起始层
        /// </summary>
        public string sourceLayer { get; set; }
        /// <summary>
        /// 起始深度
        /// </summary>
        public string sourceDepth { get; set; }
        /// <summary>
        /// 目标站点
        /// </summary>
        public string targetStation { get; set; }
        /// <summary>
        /// 目标名称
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
        /// 其他字段
        /// </summary>
        public string otherField { get; set; }
        /// <summary>
        /// 任务执行状态
        /// </summary>
        public FacilityTaskExcuteState? facilityTaskState { get; set; }
        /// <summary>
        /// 任务执行结果
        /// </summary>
        public string facilityTaskRemark { get; set; }
    }

    /// <summary>
    /// Update payload: the add fields plus the row Id.
    /// </summary>
    public class executetasksUpdateModel : executetasksAddModel
    {
         /// <summary>
         /// Id is nullable so that Required can reject a missing value. A non-nullable long would
         /// default to 0 and always pass the check.
         /// </summary>
         [Required(ErrorMessage = "请选择要修改的任务执行表")]
        public long? Id { get; set; }
    }
}
