/*
 * An update request for an API message log entry: the add fields plus a required Id.
 */
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.apimessageService.ViewModels
{
    /// <summary>
    /// Id is nullable, so an omitted Id stays null and fails Required instead of defaulting to
    /// zero.
    /// </summary>
    public class apimessageUpdateModel: apimessageAddModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        [Required(ErrorMessage = "请选择要修改的接口日志")]
        public long? Id { get; set; }
    }
}
