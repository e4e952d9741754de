using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;

namespace SysaTro.Module.WCS.Domain.stackertaskslog
{
    /// <summary>
    /// 堆垛机任务历史表仓储
    /// </summary>
    public interface IstackertaskslogRepository : IRepository<stackertaskslogEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<stackertaskslogEntity>> Query(stackertaskslogQueryModel model);
    }
}
