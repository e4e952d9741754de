/*
 * History update model: every add-model member plus a nullable Id that validation requires.
 */
using System.ComponentModel.DataAnnotations;
namespace SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels
{
    /// <summary>
    /// 输送线任务历史表修改Model
    /// </summary>
    public class conveyortaskslogUpdateModel: conveyortaskslogAddModel
    {
        [Required(ErrorMessage = "请选择要修改的输送线任务历史表")]
        public long? Id {get;set;}
    }
}
