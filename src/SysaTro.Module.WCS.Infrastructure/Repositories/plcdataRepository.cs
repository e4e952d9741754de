/*
 * Repository for plcdataEntity on the injected WCSDbContext; Query passes the model to QueryAsync
 * along with a predicate that accepts every row, so the predicate removes nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.plcdata;
using SysaTro.Module.WCS.Domain.plcdata.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 站点读取数据仓储
    /// </summary>
    public class plcdataRepository : RepositoryAbstract<plcdataEntity>, IplcdataRepository
    {
        public plcdataRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<plcdataEntity>> Query(plcdataQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
