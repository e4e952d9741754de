/*
 * Fetches stationEntity rows through RepositoryAbstract on the injected WCSDbContext, with Query
 * filtering on stationNo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.station.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 站点表仓储
    /// </summary>
    public class stationRepository : RepositoryAbstract<stationEntity>, IstationRepository
    {
        public stationRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<stationEntity>> Query(stationQueryModel model)
        {
            // A null or empty stationNo selects all stations; any other value keeps only rows
            // whose stationNo equals it exactly.
            return QueryAsync(model, t => string.IsNullOrEmpty(model.stationNo) || t.stationNo == model.stationNo);
        }
    }
}
