using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.requesttaskslog.Models
{
    /// <summary>
    /// 任务申请历史表查询
    /// </summary>
    public class requesttaskslogQueryModel : QueryModel
    {
    }
}
