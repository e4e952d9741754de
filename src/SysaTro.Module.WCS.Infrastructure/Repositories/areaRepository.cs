/*
 * Reads areaEntity rows through RepositoryAbstract using the injected WCSDbContext; Query's t =>
 * true predicate adds no condition, which leaves the result to QueryAsync and the model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.area;
using SysaTro.Module.WCS.Domain.area.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 库区管理仓储
    /// </summary>
    public class areaRepository : RepositoryAbstract<areaEntity>, IareaRepository
    {
        public areaRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<areaEntity>> Query(areaQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
