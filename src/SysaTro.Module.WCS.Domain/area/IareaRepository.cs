using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.area.Models;

namespace SysaTro.Module.WCS.Domain.area
{
    /// <summary>
    /// 库区管理仓储
    /// </summary>
    public interface IareaRepository : IRepository<areaEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<areaEntity>> Query(areaQueryModel model);
    }
}
