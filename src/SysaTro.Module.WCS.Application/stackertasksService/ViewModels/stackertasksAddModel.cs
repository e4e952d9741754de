using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.stackertasksService.ViewModels
{
    /// <summary>
    /// 添加 堆垛机任务表
    /// </summary>
    public class stackertasksAddModel
    {
        /// <summary>
        /// 请求源
        /// </summary>
        public string reqSource { get; set; }

        /// <summary>
        /// 对外任务ID
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 引用任务ID
        /// </summary>
        public string refTaskId { get; set; }

        /// <summary>
        /// 容器编码
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 容器类型
        /// </summary>
        public ContainerType? containerType { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int? areaId { get; set; }

        /// <summary>
        /// 出入口
        /// </summary>
        public string whsChannel { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public TaskState? taskState { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public TaskType? taskType { get; set; }

        /// <summary>
        /// 当前坐标
        /// </summary>
        public string posCode { get; set; }

        /// <summary>
        /// 目标坐标
        /// </summary>
        public string targetPos { get; set; }

        /// <summary>
        /// 优先级别
        /// </summary>
        public int? priorityLevel { get; set; }

        /// <summary>
        /// 结束点
        /// </summary>
        public string endPoint { get; set; }

        /// <summary>
        /// 自定义1
        /// </summary>
        public string define1 { get; set; }

        /// <summary>
        /// 自定义2
        /// </summary>
        public string define2 { get; set; }

        /// <summary>
        /// 堆垛机任务表ID
        /// </summary>
        public string facilityTaskId { get; set; }

        /// <summary>
        /// 堆垛机任务状态
        /// </summary>
        public FacilityTaskState? facilityTaskState { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public string facilityEquipment { get; set; }

        /// <summary>
        /// 设备任务备注
        /// </summary>
        public string facilitytaskRemark { get; set; }

        /// <summary>
        /// 异常控制
        /// </summary>
        public string exceptionFlag { get; set; }


    }
}
