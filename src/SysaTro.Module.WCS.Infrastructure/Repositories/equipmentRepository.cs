/*
 * Looks up equipmentEntity rows through RepositoryAbstract on the injected WCSDbContext, with
 * Query filtering on equipmentNo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.WCS.Domain.equipment;
using SysaTro.Module.WCS.Domain.equipment.Models;

namespace SysaTro.Module.WCS.Infrastructure.Repositories
{
    /// <summary>
    /// 设备表仓储
    /// </summary>
    public class equipmentRepository : RepositoryAbstract<equipmentEntity>, IequipmentRepository
    {
        public equipmentRepository(WCSDbContext dbContext) : base(dbContext)
        {
        }

        public Task<IList<equipmentEntity>> Query(equipmentQueryModel model)
        {
            // A null or empty equipmentNo keeps every row; any other value keeps only rows whose
            // equipmentNo equals it.
            return QueryAsync(model, t => string.IsNullOrEmpty(model.equipmentNo) || t.equipmentNo == model.equipmentNo);
        }
    }
}
