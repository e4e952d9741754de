using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.equipment.Models;

namespace SysaTro.Module.WCS.Domain.equipment
{
    /// <summary>
    /// 设备表仓储
    /// </summary>
    public interface IequipmentRepository : IRepository<equipmentEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<equipmentEntity>> Query(equipmentQueryModel model);
    }
}
