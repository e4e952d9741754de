using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.conveyortaskslog.Models
{
    /// <summary>
    /// 输送线任务历史表查询
    /// </summary>
    public class conveyortaskslogQueryModel : QueryModel
    {
    }
}
