using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;

namespace SysaTro.Module.WCS.Domain.conveyortaskslog
{
    /// <summary>
    /// 输送线任务历史表仓储
    /// </summary>
    public interface IconveyortaskslogRepository : IRepository<conveyortaskslogEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<conveyortaskslogEntity>> Query(conveyortaskslogQueryModel model);
    }
}
