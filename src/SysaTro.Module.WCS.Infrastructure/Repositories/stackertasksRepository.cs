/*
 * Repository for stackertasksEntity built on RepositoryAbstract: the constructor hands on
 * WCSDbContext, and Query calls QueryAsync with the model and a predicate that is true for every
 * row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.stackertasks;
using SysaTro.Module.WCS.Domain.stackertasks.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 堆垛机任务表仓储
    /// </summary>
    public class stackertasksRepository : RepositoryAbstract<stackertasksEntity>, IstackertasksRepository
    {
        public stackertasksRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<stackertasksEntity>> Query(stackertasksQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
