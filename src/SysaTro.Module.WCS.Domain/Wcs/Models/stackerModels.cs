using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.Wcs.Models
{
    /// <summary>
    /// WMS下发/取消/完成堆垛机任务
    /// </summary>
    public class responseStackerTasks
    {
        /// <summary>
        /// 任务状态 1下发 2取消 3完成
        /// </summary>
        public string taskState { get; set; }

        /// <summary>
        /// 请求源
        /// </summary>
        public string reqSource { get; set; }

        /// <summary>
        /// 任务号
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 引用任务号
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
        /// 仓库（区域Id）
        /// </summary>
        public int? wareHouse { get; set; }

        /// <summary>
        /// 巷道（出入口）
        /// </summary>
        public string channelCode { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public TaskType? taskType { get; set; }

        /// <summary>
        /// 起点坐标（排-列-层）
        /// </summary>
        public string posCode { get; set; }

        /// <summary>
        /// 目标坐标（排-列-层）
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
    }

    /// <summary>
    /// 堆垛机上报任务
    /// </summary>
    public class reportStackerTaskServer
    {
        /// <summary>
        /// 区域Id
        /// </summary>
        public int areaId { get; set; }

        /// <summary>
        /// 设备任务号
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 巷道
        /// </summary>
        public string Channel { get; set; }
    }

    /// <summary>
    /// 堆垛机任务上报WMS报文
    /// </summary>
    public class reportStackerTask
    {
        /// <summary>
        /// 请求源
        /// </summary>
        public string reqSource { get; set; }

        /// <summary>
        /// 报文任务号
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// WMS任务号
        /// </summary>
        public string refTaskId { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public string taskState { get; set; }
    }
}
