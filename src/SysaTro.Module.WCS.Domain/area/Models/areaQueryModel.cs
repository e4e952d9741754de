using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.area.Models
{
    /// <summary>
    /// 库区管理查询
    /// </summary>
    public class areaQueryModel : QueryModel
    {
    }
}
