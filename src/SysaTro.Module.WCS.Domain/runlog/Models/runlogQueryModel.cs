using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.runlog.Models
{
    /// <summary>
    /// 运行记录表查询
    /// </summary>
    public class runlogQueryModel : QueryModel
    {
    }
}
