using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.requesttasksService.ViewModels
{
    /// <summary>
    /// 任务申请表修改实体
    /// </summary>	
    public class requesttasksUpdateModel : requesttasksAddModel
    {
        /// <summary>
        /// 标识id
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的任务申请表")]
        public long? Id { get; set; }


    }
}
