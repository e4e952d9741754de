/*
 * Extends the add model with the record Id, which validation marks as required.
 */
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels
{
    public class plcdatainsertUpdateModel : plcdatainsertAddModel
    {
        [Required(ErrorMessage = "请选择要修改的PLC数据手动补充")]
        public long? Id { get; set; }
    }
}
