/*
 * Holds the add-model fields plus the required Id that Update uses to load the stored row.
 */
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.stationdetailService.ViewModels
{
    public class stationdetailUpdateModel : stationdetailAddModel
    {
        [Required(ErrorMessage = "请选择要修改的偏移量表")]
        public long? Id { get; set; }
    }
}
