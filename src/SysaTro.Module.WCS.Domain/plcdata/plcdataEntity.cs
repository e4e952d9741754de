using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.plcdata
{
    /// <summary>
    /// 站点读取数据
    /// </summary>
    public class plcdataEntity : EntityBase
    {
        /// <summary>
        /// 站点编号
        /// </summary>		
        public string stationNo { get; set; }
        /// <summary>
        /// 站点名称
        /// </summary>		
        public string stationName { get; set; }
        /// <summary>
        /// 设备号
        /// </summary>		
        public string equipmentNo { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>		
        public string equipmentName { get; set; }
        /// <summary>
        /// 读取结果 1成功，3失败
        /// </summary>		
        public PackageType? readResult { get; set; }
        /// <summary>
        /// 读取结果描述
        /// </summary>		
        public string readMessage { get; set; }
        /// <summary>
        /// 读取数据
        /// </summary>		
        public string readData { get; set; }

    
    }
}
