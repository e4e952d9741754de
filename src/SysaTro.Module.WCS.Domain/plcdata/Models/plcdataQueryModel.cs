using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.plcdata.Models
{
    /// <summary>
    /// 站点读取数据查询
    /// </summary>
    public class plcdataQueryModel : QueryModel
    {
    }
}
