using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.executetasks.Models;

namespace SysaTro.Module.WCS.Domain.executetasks
{
    /// <summary>
    /// 任务执行表仓储
    /// </summary>
    public interface IexecutetasksRepository : IRepository<executetasksEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<executetasksEntity>> Query(executetasksQueryModel model);
    }
}
