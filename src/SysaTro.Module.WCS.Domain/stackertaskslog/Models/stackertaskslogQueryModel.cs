using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.stackertaskslog.Models
{
    /// <summary>
    /// 堆垛机任务历史表查询
    /// </summary>
    public class stackertaskslogQueryModel : QueryModel
    {
    }
}
