using System;
using SysaTro.Lib.Data.Core.Entities;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.Wcs.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Domain.area
{
    /// <summary>
    /// 库区管理
    /// </summary>
    public class areaEntity : EntityBase
    {
        /// <summary>
        /// 库区代码
        /// </summary>
        public string areaCode { get; set; }

        /// <summary>
        /// 库区名称
        /// </summary>
        public string areaName { get; set; }

        /// <summary>
        /// 库区别名
        /// </summary>
        public string areaAlias { get; set; }

        /// <summary>
        /// 是否外协（默认否）
        /// </summary>
        public YesOrNo isOutSource { get; set; } = YesOrNo.NO;

        /// <summary>
        /// 库区类型
        /// </summary>
        public AreaType areaType { get; set; } = AreaType.IO;

        /// <summary>
        /// 状态（默认启用）
        /// </summary>
        public Enabled Enabled { get; set; } = Enabled.Enable;
    
    }
}
