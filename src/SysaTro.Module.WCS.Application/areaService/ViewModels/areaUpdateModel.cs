/*
 * Area update request: every add field plus a required area Id.
 */
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.areaService.ViewModels
{
    /// <summary>
    /// A nullable Id lets Required reject a missing Id instead of accepting zero.
    /// </summary>
    public class areaUpdateModel : areaAddModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        [Required(ErrorMessage = "请选择要修改的库区管理")]
        public int? Id { get; set; }
    }
}
