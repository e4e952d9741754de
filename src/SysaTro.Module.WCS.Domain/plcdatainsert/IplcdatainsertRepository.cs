using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.plcdatainsert.Models;

namespace SysaTro.Module.WCS.Domain.plcdatainsert
{
    /// <summary>
    /// PLC数据手动补充仓储
    /// </summary>
    public interface IplcdatainsertRepository : IRepository<plcdatainsertEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<plcdatainsertEntity>> Query(plcdatainsertQueryModel model);
    }
}
