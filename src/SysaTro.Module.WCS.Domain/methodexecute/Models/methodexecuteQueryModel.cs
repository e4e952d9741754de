using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.methodexecute.Models
{
    /// <summary>
    /// 方法执行记录表查询
    /// </summary>
    public class methodexecuteQueryModel : QueryModel
    {
    }
}
