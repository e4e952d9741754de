using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels
{
    /// <summary>
    /// 任务申请历史表修改实体
    /// </summary>	
    public class requesttaskslogUpdateModel : requesttaskslogAddModel
    {
        /// <summary>
        /// 标识id
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的任务申请历史表")]
        public long? Id { get; set; }


    }
}
