using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.apimessage.Models
{
    /// <summary>
    /// 接口日志查询
    /// </summary>
    public class apimessageQueryModel : QueryModel
    {
    }
}
