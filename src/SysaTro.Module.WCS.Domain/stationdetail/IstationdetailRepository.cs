using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.stationdetail.Models;

namespace SysaTro.Module.WCS.Domain.stationdetail
{
    /// <summary>
    /// 偏移量表仓储
    /// </summary>
    public interface IstationdetailRepository : IRepository<stationdetailEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<stationdetailEntity>> Query(stationdetailQueryModel model);
    }
}
