/*
 * Query for apimessageEntity rows: the constructor hands WCSDbContext to RepositoryAbstract, and
 * the predicate passed to QueryAsync with the model accepts every row, so it narrows nothing by
 * itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.apimessage;
using SysaTro.Module.WCS.Domain.apimessage.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 接口日志仓储
    /// </summary>
    public class apimessageRepository : RepositoryAbstract<apimessageEntity>, IapimessageRepository
    {
        public apimessageRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<apimessageEntity>> Query(apimessageQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
