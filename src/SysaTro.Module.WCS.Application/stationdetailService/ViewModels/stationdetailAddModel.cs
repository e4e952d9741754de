namespace SysaTro.Module.WCS.Application.stationdetailService.ViewModels
{
    using SysaTro.Module.WCS.Domain.EnumCommon;

    /// <summary>
    /// AutoMapper fills stationdetailEntity from this class by matching property names, so renaming
    /// a property here stops it mapping unless the entity member is renamed too.
    /// </summary>
    public class stationdetailAddModel
    {
        /// <summary>
        /// nullable:false
        /// </summary>
        public string stationNo { get; set; }

        /// <summary>
        /// nullable:false
        /// </summary>
        public string flagName { get; set; }

        /// <summary>
        /// nullable:true
        /// </summary>
        public string stationName { get; set; }

        /// <summary>
        /// nullable:true
        /// </summary>
        public string stationDesc { get; set; }

        /// <summary>
        /// nullable:false
        /// </summary>
        public string stationAddress { get; set; }

        /// <summary>
        /// nullable:true
        /// </summary>
        public PLCDataType? stationType { get; set; }

        /// <summary>
        /// nullable:false
        /// </summary>
        public string stationLength { get; set; }

        /// <summary>
        /// nullable:false
        /// </summary>
        public string equipmentNo { get; set; }

        /// <summary>
        /// nullable:false
        /// </summary>
        public PLCInteractionMode? InteractionMode { get; set; }
    }
    /// <summary>
    /// Describes a run of stationQty stations that share a prefix and start at stationNo. Per its
    /// field notes, offsets begin at addressStart and step by addressGain. stationNo is an int here
    /// but a string in stationdetailAddModel.
    /// </summary>
    public class stationdetailAddressAddModel
    {
        /// <summary>
        /// 站点名称
        /// </summary>
        public string stationPrefix { get; set; }
        /// <summary>
        /// 站点序号
        /// </summary>
        public int stationNo { get; set; }
        /// <summary>
        /// 站点数量
        /// </summary>
        public int stationQty { get; set; }
        /// <summary>
        /// 标记名字
        /// </summary>
        public string flagName { get; set; }
        /// <summary>
        /// 中文描述
        /// </summary>
        public string stationDesc { get; set; }
        /// <summary>
        ///  组态地址
        /// </summary>
        public string stationAddress { get; set; }
        /// <summary>
        /// 偏移量起始位置
        /// </summary>
        public decimal addressStart { get; set; }
        /// <summary>
        /// 偏移量增量
        /// </summary>
        public decimal addressGain { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public PLCDataType? addressType { get; set; }
        /// <summary>
        /// 长度(数据类型为String或者CharArrays时)
        /// </summary>
        public string addressLength { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string equipmentNo { get; set; }
        /// <summary>
        /// 交互方式
        /// </summary>
        public PLCInteractionMode? InteractionMode { get; set; }
    }
    /// <summary>
    /// StationNoNew names the station produced from the one named by stationNo, under the given
    /// equipmentNo.
    /// </summary>
    public class stationdetailAddressCopyModel
    {
        /// <summary>
        /// 被复制的站点名称
        /// </summary>
        public string stationNo { get; set; }
        /// <summary>
        /// 复制出来的新站点
        /// </summary>
        public string StationNoNew { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        public string equipmentNo { get; set; }
    }
}
