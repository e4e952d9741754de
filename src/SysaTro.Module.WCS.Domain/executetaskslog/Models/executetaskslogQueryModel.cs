using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.executetaskslog.Models
{
    /// <summary>
    /// 任务执行历史表查询
    /// </summary>
    public class executetaskslogQueryModel : QueryModel
    {
    }
}
