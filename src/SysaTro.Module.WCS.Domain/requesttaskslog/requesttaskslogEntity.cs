using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.requesttaskslog
{
    /// <summary>
    /// 任务申请历史表
    /// </summary>
    public class requesttaskslogEntity : EntityBase
    {
        /// <summary>
        /// 区域ID
        /// </summary>

        public int? areaId { get; set; }
        /// <summary>
        /// 请求来源
        /// </summary>		
        public string reqSource { get; set; }
        /// <summary>
        /// 任务号
        /// </summary>		
        public string taskId { get; set; }
        /// <summary>
        /// 任务类型 1-搬运 2-挪让 3-出站 4-入站 5-蜂窝
        /// </summary>		
        public TaskRequestType taskType { get; set; }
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
        /// 容器类型1-托盘 2-料箱
        /// </summary>		
        public ContainerType containerType { get; set; }
        /// <summary>
        /// 数量
        /// </summary>		
        public string qty { get; set; }
        /// <summary>
        /// 包装类型
        /// </summary>		
        public PackageType package { get; set; }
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
        /// 响应信息
        /// </summary>		
        public string msg { get; set; }
        /// <summary>
        /// 响应码
        /// </summary>		
        public Result? code { get; set; }
        /// <summary>
        /// 备注
        /// </summary>		
        public string remark { get; set; }

    
    }
}
