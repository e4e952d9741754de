using System;

namespace SysaTro.Module.WCS.Domain.Wcs.Models
{
    /// <summary>
    /// WMS下发/取消/完成输送线任务
    /// </summary>
    public class responseConveyorTasks
    {
        /// <summary>
        /// 任务状态 1下发 2取消 3完成
        /// </summary>
        public string taskState { get; set; }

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
        /// 起点
        /// </summary>
        public string startPoint { get; set; }

        /// <summary>
        /// 终点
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
    }

    /// <summary>
    /// 下发至PLC的任务
    /// </summary>
    public class taskSendPLC
    {
        /// <summary>
        /// 任务表Id
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 设备任务号
        /// </summary>
        public string taskId { get; set; }

        /// <summary>
        /// 堆垛机编号
        /// </summary>
        public string SrmNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }

    /// <summary>
    /// PLC上报输送线任务完成
    /// </summary>
    public class reportConveyorTaskServer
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
        /// 容器编号
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 站点
        /// </summary>
        public string station { get; set; }

        /// <summary>
        /// 是否申请堆垛机入库
        /// </summary>
        public bool isRequestWH { get; set; }
    }

    /// <summary>
    /// 输送线任务上报WMS报文
    /// </summary>
    public class reportConveyorTask
    {
        /// <summary>
        /// 请求来源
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
        /// 上报时间
        /// </summary>
        public DateTime dateTime { get; set; }
    }

    /// <summary>
    /// 数据库生成的任务号
    /// </summary>
    public class WorkOrder
    {
        public string workOrder { get; set; }
    }
}
