using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.stationplctype.Models;

namespace SysaTro.Module.WCS.Domain.stationplctype
{
    /// <summary>
    /// 站点PLC数据类型仓储
    /// </summary>
    public interface IstationplctypeRepository : IRepository<stationplctypeEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<stationplctypeEntity>> Query(stationplctypeQueryModel model);
    }
}
