using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.stationdetail.Models
{
    /// <summary>
    /// 偏移量表查询
    /// </summary>
    public class stationdetailQueryModel : QueryModel
    {
    }
}
