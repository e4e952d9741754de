/*
 * Typed Query for stationplctypeEntity on RepositoryAbstract: the injected WCSDbContext goes to
 * the base, and QueryAsync gets the model with t => true, a predicate that drops no row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.stationplctype;
using SysaTro.Module.WCS.Domain.stationplctype.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 站点PLC数据类型仓储
    /// </summary>
    public class stationplctypeRepository : RepositoryAbstract<stationplctypeEntity>, IstationplctypeRepository
    {
        public stationplctypeRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<stationplctypeEntity>> Query(stationplctypeQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
