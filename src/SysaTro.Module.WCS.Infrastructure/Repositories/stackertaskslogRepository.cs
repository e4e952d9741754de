/*
 * Query over stackertaskslogEntity: the injected WCSDbContext goes to RepositoryAbstract, and the
 * model reaches QueryAsync together with t => true, so the predicate keeps every row and filters
 * nothing itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.stackertaskslog;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 堆垛机任务历史表仓储
    /// </summary>
    public class stackertaskslogRepository : RepositoryAbstract<stackertaskslogEntity>, IstackertaskslogRepository
    {
        public stackertaskslogRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<stackertaskslogEntity>> Query(stackertaskslogQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
