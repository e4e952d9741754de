/*
 * Update model: every add-model member plus a nullable Id that validation requires.
 */
using System.ComponentModel.DataAnnotations;
namespace SysaTro.Module.WCS.Application.conveyortasksService.ViewModels
{
    /// <summary>
    /// 输送线任务表修改Model
    /// </summary>
    public class conveyortasksUpdateModel: conveyortasksAddModel
    {
        [Required(ErrorMessage = "请选择要修改的输送线任务表")]
        public long? Id {get;set;}
    }
}
