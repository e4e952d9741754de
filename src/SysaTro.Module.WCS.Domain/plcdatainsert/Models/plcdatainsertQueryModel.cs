using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.plcdatainsert.Models
{
    /// <summary>
    /// PLC数据手动补充查询
    /// </summary>
    public class plcdatainsertQueryModel : QueryModel
    {
    }
}
