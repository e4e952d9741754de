using System.Collections.Generic;
using SysaTro.Module.Wcs.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Infrastructure
{
    /// <summary>
    /// WCS配置（WCSConfig.json）
    /// </summary>
    public class WCSConfig
    {
        /// <summary>
        /// WMS接口配置
        /// </summary>
        public List<InterfaceConfiguration> InterfaceConfig { get; set; } = new List<InterfaceConfiguration>();
    }

    /// <summary>
    /// 接口配置
    /// </summary>
    public class InterfaceConfiguration
    {
        /// <summary>
        /// 接口名称
        /// </summary>
        public string InterfaceName { get; set; }

        /// <summary>
        /// 接口地址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 区域Id（0为所有区域）
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public Enabled Enabled { get; set; }
    }
}
