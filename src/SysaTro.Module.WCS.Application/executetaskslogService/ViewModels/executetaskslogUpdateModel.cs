/*
 * Extends the log add model with the required primary key Id, which Update uses to find the stored
 * row.
 */
using System.ComponentModel.DataAnnotations;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.executetaskslogService.ViewModels
{
    public class executetaskslogUpdateModel : executetaskslogAddModel
    {
        /// <summary>
        /// 设备任务执行表主键Id
        /// </summary>
        [Required(ErrorMessage = "请选择要修改的设备任务执行表")]
        public long? Id { get; set; }
    }
}
