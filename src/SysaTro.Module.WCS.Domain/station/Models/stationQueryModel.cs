using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.station.Models
{
    /// <summary>
    /// 站点表查询
    /// </summary>
    public class stationQueryModel : QueryModel
    {
        /// <summary>
        /// 站点编码
        /// </summary>
        public string stationNo { get; set; }
    }
}
