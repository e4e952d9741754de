using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.executetasks.Models
{
    /// <summary>
    /// 任务执行表查询
    /// </summary>
    public class executetasksQueryModel : QueryModel
    {
    }
}
