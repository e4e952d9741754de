using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.stackertasks.Models;

namespace SysaTro.Module.WCS.Domain.stackertasks
{
    /// <summary>
    /// 堆垛机任务表仓储
    /// </summary>
    public interface IstackertasksRepository : IRepository<stackertasksEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<stackertasksEntity>> Query(stackertasksQueryModel model);
    }
}
