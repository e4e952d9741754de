/*
 * Repository for stationdetailEntity over RepositoryAbstract; the constructor forwards
 * WCSDbContext, and Query sends the model to QueryAsync with an accept-all predicate, so this
 * class adds no condition of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.stationdetail;
using SysaTro.Module.WCS.Domain.stationdetail.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 偏移量表仓储
    /// </summary>
    public class stationdetailRepository : RepositoryAbstract<stationdetailEntity>, IstationdetailRepository
    {
        public stationdetailRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<stationdetailEntity>> Query(stationdetailQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
