/*
 * Extends the add model with the required primary key Id, so the same fields serve both editing
 * and updating.
 */
using System.ComponentModel.DataAnnotations;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.equipmentService.ViewModels
{
    public class equipmentUpdateModel : equipmentAddModel
    {
        /// <summary>
        /// 设备表主键Id
        /// </summary>
        [Required(ErrorMessage = "请选择要修改的设备表")]
        public long? Id { get; set; }
    }
}
