using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.stationplctype
{
    /// <summary>
    /// 站点PLC数据类型
    /// </summary>
    public class stationplctypeEntity : EntityBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string flagName { get; set; }

        /// <summary>
        /// 站点描述
        /// </summary>
        public string stationDesc { get; set; }

    
    }
}
