/*
 * Gives methodexecuteEntity a typed Query on RepositoryAbstract; the injected WCSDbContext goes to
 * the base, and the t => true predicate means any narrowing depends only on QueryAsync and the
 * model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.methodexecute;
using SysaTro.Module.WCS.Domain.methodexecute.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 方法执行记录表仓储
    /// </summary>
    public class methodexecuteRepository : RepositoryAbstract<methodexecuteEntity>, ImethodexecuteRepository
    {
        public methodexecuteRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<methodexecuteEntity>> Query(methodexecuteQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
