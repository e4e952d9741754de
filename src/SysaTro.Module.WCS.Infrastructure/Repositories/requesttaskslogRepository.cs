/*
 * Query for requesttaskslogEntity rows: WCSDbContext is forwarded to RepositoryAbstract, and Query
 * asks QueryAsync with the model and a predicate that lets every row through, so any narrowing
 * comes only from QueryAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 任务申请历史表仓储
    /// </summary>
    public class requesttaskslogRepository : RepositoryAbstract<requesttaskslogEntity>, IrequesttaskslogRepository
    {
        public requesttaskslogRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<requesttaskslogEntity>> Query(requesttaskslogQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
