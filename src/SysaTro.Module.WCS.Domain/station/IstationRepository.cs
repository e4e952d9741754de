using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.station.Models;

namespace SysaTro.Module.WCS.Domain.station
{
    /// <summary>
    /// 站点表仓储
    /// </summary>
    public interface IstationRepository : IRepository<stationEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<stationEntity>> Query(stationQueryModel model);
    }
}
