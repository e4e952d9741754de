/*
 * Query over plcdatainsertEntity through RepositoryAbstract: the constructor just forwards
 * WCSDbContext, and the predicate handed to QueryAsync is always true, so this class itself
 * filters out no rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.plcdatainsert;
using SysaTro.Module.WCS.Domain.plcdatainsert.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// PLC数据手动补充仓储
    /// </summary>
    public class plcdatainsertRepository : RepositoryAbstract<plcdatainsertEntity>, IplcdatainsertRepository
    {
        public plcdatainsertRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<plcdatainsertEntity>> Query(plcdatainsertQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
