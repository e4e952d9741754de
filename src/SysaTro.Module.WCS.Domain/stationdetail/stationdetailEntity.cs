using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.stationdetail
{
    /// <summary>
    /// 偏移量表
    /// </summary>
    public class stationdetailEntity : EntityBase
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
}
