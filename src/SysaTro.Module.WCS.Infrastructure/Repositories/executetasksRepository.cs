/*
 * Repository for executetasksEntity over RepositoryAbstract: the host-provided WCSDbContext goes
 * to the base constructor, and Query calls QueryAsync with the model plus an accept-all predicate,
 * so this class adds no filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.executetasks.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 任务执行表仓储
    /// </summary>
    public class executetasksRepository : RepositoryAbstract<executetasksEntity>, IexecutetasksRepository
    {
        public executetasksRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<executetasksEntity>> Query(executetasksQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
