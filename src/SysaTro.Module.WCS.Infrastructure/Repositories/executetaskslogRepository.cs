/*
 * Query for executetaskslogEntity rows: the constructor forwards WCSDbContext to
 * RepositoryAbstract, and Query passes the model to QueryAsync with t => true, a predicate that
 * excludes no row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.executetaskslog;
using SysaTro.Module.WCS.Domain.executetaskslog.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 任务执行历史表仓储
    /// </summary>
    public class executetaskslogRepository : RepositoryAbstract<executetaskslogEntity>, IexecutetaskslogRepository
    {
        public executetaskslogRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<executetaskslogEntity>> Query(executetaskslogQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
