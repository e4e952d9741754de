/*
 * Reads runlogEntity rows through RepositoryAbstract on the injected WCSDbContext; the predicate t
 * => true excludes nothing, leaving the result to QueryAsync and the model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.runlog;
using SysaTro.Module.WCS.Domain.runlog.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 运行记录表仓储
    /// </summary>
    public class runlogRepository : RepositoryAbstract<runlogEntity>, IrunlogRepository
    {
        public runlogRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<runlogEntity>> Query(runlogQueryModel model)
        {
            return QueryAsync(model, t => true);
        }
    }
}
