/*
 * Query over conveyortaskslogEntity records: the model goes to QueryAsync together with t => true,
 * so the predicate filters nothing, while the constructor only forwards WCSDbContext to its
 * RepositoryAbstract base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 输送线任务历史表仓储
    /// </summary>
    public class conveyortaskslogRepository : RepositoryAbstract<conveyortaskslogEntity>, IconveyortaskslogRepository
    {
        public conveyortaskslogRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<conveyortaskslogEntity>> Query(conveyortaskslogQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
