using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.runlog.Models;

namespace SysaTro.Module.WCS.Domain.runlog
{
    /// <summary>
    /// 运行记录表仓储
    /// </summary>
    public interface IrunlogRepository : IRepository<runlogEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<runlogEntity>> Query(runlogQueryModel model);
    }
}
