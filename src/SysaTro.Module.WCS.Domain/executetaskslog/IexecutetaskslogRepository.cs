using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.executetaskslog.Models;

namespace SysaTro.Module.WCS.Domain.executetaskslog
{
    /// <summary>
    /// 任务执行历史表仓储
    /// </summary>
    public interface IexecutetaskslogRepository : IRepository<executetaskslogEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<executetaskslogEntity>> Query(executetaskslogQueryModel model);
    }
}
