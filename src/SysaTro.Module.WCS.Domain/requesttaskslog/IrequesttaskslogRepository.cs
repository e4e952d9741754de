using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;

namespace SysaTro.Module.WCS.Domain.requesttaskslog
{
    /// <summary>
    /// 任务申请历史表仓储
    /// </summary>
    public interface IrequesttaskslogRepository : IRepository<requesttaskslogEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<requesttaskslogEntity>> Query(requesttaskslogQueryModel model);
    }
}
