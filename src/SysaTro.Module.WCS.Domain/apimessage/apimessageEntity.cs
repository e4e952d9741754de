using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.apimessage
{
    /// <summary>
    /// 接口日志
    /// </summary>
    public class apimessageEntity : EntityBase
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public int? areaId { get; set; }

        /// <summary>
        /// 数据来源(Web,WMS,PLC)
        /// </summary>
        public string sourceType { get; set; }

        /// <summary>
        /// 接口地址
        /// </summary>
        public string apiUrl { get; set; }

        /// <summary>
        /// 消息组（接口分类：WMS接口）
        /// </summary>
        public string messageGroup { get; set; }

        /// <summary>
        /// 报文代码（接口按规则前缀+流水）
        /// </summary>
        public string messageCode { get; set; }

        /// <summary>
        /// 报文名称（接口名称）
        /// </summary>
        public string messageName { get; set; }

        /// <summary>
        /// 报文编号
        /// </summary>
        public string messageNo { get; set; }

        /// <summary>
        /// 报文请求（接口请求报文）
        /// </summary>
        public string messageRequset { get; set; }

        /// <summary>
        /// 报文响应（接口响应报文）
        /// </summary>
        public string messageResponse { get; set; }

        /// <summary>
        /// 状态（成功，异常,接收，返回）
        /// </summary>
        public Result? resultCode { get; set; }

        /// <summary>
        /// 异常描述（异常信息）
        /// </summary>
        public string resultMessage { get; set; }

        /// <summary>
        /// 输入类型(1为输入否则0)
        /// </summary>
        public YesOrNo? inputType { get; set; }
    
    }
}
