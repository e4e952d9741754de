using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;

namespace SysaTro.Module.WCS.Domain.conveyortasks
{
    /// <summary>
    /// 输送线任务表仓储
    /// </summary>
    public interface IconveyortasksRepository : IRepository<conveyortasksEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<conveyortasksEntity>> Query(conveyortasksQueryModel model);
    }
}
