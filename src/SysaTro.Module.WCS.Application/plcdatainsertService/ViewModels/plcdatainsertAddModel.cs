using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.plcdatainsert;

namespace SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels
{
    /// <summary>
    /// Request model for adding a record, mapped onto plcdatainsertEntity. Data type, status and
    /// result are nullable enums so a request may leave them out. Address, length and value stay
    /// strings, so nothing here checks that they hold numbers.
    /// </summary>
    public class plcdatainsertAddModel
    {
        /// <summary>
        /// 站点编号
        /// </summary>
        public string stationNo { get; set; }

        /// <summary>
        /// 标志位
        /// </summary>
        public string flagName { get; set; }

        /// <summary>
        /// 站点名称
        /// </summary>
        public string stationName { get; set; }

        /// <summary>
        /// 站点描述
        /// </summary>
        public string stationDesc { get; set; }

        /// <summary>
        /// 偏移地址
        /// </summary>
        public string stationAddress { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public EnumCommon.PLCDataType? stationType { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public string stationLength { get; set; }

        /// <summary>
        /// 设备号
        /// </summary>
        public string equipmentNo { get; set; }


        /// <summary>
        /// 处理状态
        /// </summary>
        public EnumCommon.PlcDataInsertStatus? Status { get; set; }

        /// <summary>
        /// PLC值
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public EnumCommon.PlcDataInsertResult? Result { get; set; }

        /// <summary>
        /// 计算结果描述
        /// </summary>
        public string Msg { get; set; }

    }
}
