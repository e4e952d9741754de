/*
 * Repository for conveyortasksEntity built on RepositoryAbstract; the example host supplies its
 * single shared WCSDbContext, and Query forwards the model to QueryAsync with a predicate that is
 * true for every row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.conveyortasks;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 输送线任务表仓储
    /// </summary>
    public class conveyortasksRepository : RepositoryAbstract<conveyortasksEntity>, IconveyortasksRepository
    {
        public conveyortasksRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<conveyortasksEntity>> Query(conveyortasksQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
