/*
 * Repository for requesttasksEntity on RepositoryAbstract; the example host gives it the single
 * shared WCSDbContext, and Query sends the model to QueryAsync with t => true, which adds no
 * condition.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttasks.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 任务申请表仓储
    /// </summary>
    public class requesttasksRepository : RepositoryAbstract<requesttasksEntity>, IrequesttasksRepository
    {
        public requesttasksRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<requesttasksEntity>> Query(requesttasksQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
