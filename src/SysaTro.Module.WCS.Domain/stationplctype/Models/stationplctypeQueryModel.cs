using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.stationplctype.Models
{
    /// <summary>
    /// 站点PLC数据类型查询
    /// </summary>
    public class stationplctypeQueryModel : QueryModel
    {
    }
}
