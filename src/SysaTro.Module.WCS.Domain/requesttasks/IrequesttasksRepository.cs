using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.requesttasks.Models;

namespace SysaTro.Module.WCS.Domain.requesttasks
{
    /// <summary>
    /// 任务申请表仓储
    /// </summary>
    public interface IrequesttasksRepository : IRepository<requesttasksEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<requesttasksEntity>> Query(requesttasksQueryModel model);
    }
}
