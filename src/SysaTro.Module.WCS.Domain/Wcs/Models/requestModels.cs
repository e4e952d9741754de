using System;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.Wcs.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.Wcs.Models
{
    /// <summary>
    /// 设备任务申请
    /// </summary>
    public class taskRequestModel
    {
        /// <summary>
        /// 区域ID
        /// </summary>
        public int areaId { get; set; }

        /// <summary>
        /// 请求来源
        /// </summary>
        public string reqSource { get; set; }

        /// <summary>
        /// 申请类型
        /// </summary>
        public TaskRequestType taskType { get; set; }

        /// <summary>
        /// 重复申请检查
        /// </summary>
        public ContainerCheck agreement { get; set; }

        /// <summary>
        /// 关联任务号
        /// </summary>
        public string refTaskId { get; set; }

        /// <summary>
        /// 站点
        /// </summary>
        public string station { get; set; }

        /// <summary>
        /// 容器号
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 容器类型
        /// </summary>
        public ContainerType? containerType { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 包装类型
        /// </summary>
        public PackageType? package { get; set; }

        /// <summary>
        /// 托盘重量
        /// </summary>
        public string weight { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public string height { get; set; }

        /// <summary>
        /// 自定义1
        /// </summary>
        public string define1 { get; set; }

        /// <summary>
        /// 自定义2
        /// </summary>
        public string define2 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }

    /// <summary>
    /// 输送线任务申请报文
    /// </summary>
    public class requestConveyorTasks
    {
        public string reqSource { get; set; }

        public string taskId { get; set; }

        public string containerCode { get; set; }

        /// <summary>
        /// 起点
        /// </summary>
        public string startPoint { get; set; }

        public DateTime reqTime { get; set; }
    }

    /// <summary>
    /// 堆垛机入库申请报文
    /// </summary>
    public class requestStackerTasks
    {
        public string reqSource { get; set; }

        public string taskId { get; set; }

        public string refTaskId { get; set; }

        public string containerCode { get; set; }

        /// <summary>
        /// 起点
        /// </summary>
        public string startPoint { get; set; }

        public DateTime reqTime { get; set; }
    }

    /// <summary>
    /// 堆垛机执行申请报文
    /// </summary>
    public class requestStackerTasksExecute
    {
        public string reqSource { get; set; }

        public string taskId { get; set; }

        public string containerCode { get; set; }

        public DateTime reqTime { get; set; }
    }

    /// <summary>
    /// 自动化设备（拆盘机）任务申请报文
    /// </summary>
    public class requestSplitContainer
    {
        public string reqSource { get; set; }

        public string taskId { get; set; }

        /// <summary>
        /// 目标点
        /// </summary>
        public string targetPoint { get; set; }

        public DateTime reqTime { get; set; }
    }

    /// <summary>
    /// WMS接口返回
    /// </summary>
    public class WmsApiResult
    {
        /// <summary>
        /// 1成功
        /// </summary>
        public string code { get; set; }

        public string msg { get; set; }

        public object data { get; set; }
    }
}
