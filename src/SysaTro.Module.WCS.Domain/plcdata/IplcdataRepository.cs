using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.plcdata.Models;

namespace SysaTro.Module.WCS.Domain.plcdata
{
    /// <summary>
    /// 站点读取数据仓储
    /// </summary>
    public interface IplcdataRepository : IRepository<plcdataEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<plcdataEntity>> Query(plcdataQueryModel model);
    }
}
