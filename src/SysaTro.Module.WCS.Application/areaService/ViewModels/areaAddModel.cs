/*
 * Input model for creating a storage area. Code and name are required. Outsourcing, area type and
 * enabled status have defaults.
 */
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.areaService.ViewModels
{
    /// <summary>
    /// The property initializers apply whenever an instance is created without those values. A
    /// request that omits them yields not outsourced, area type IO and enabled.
    /// </summary>
    public class areaAddModel
    {
        /// <summary>
        /// 库区代码
        /// </summary>
        [Required(ErrorMessage = "请输入库区代码")]
        public string areaCode { get; set; }

        /// <summary>
        /// 库区名称
        /// </summary>
        [Required(ErrorMessage = "请输入库区名称")]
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
