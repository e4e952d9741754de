using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.apimessage.Models;

namespace SysaTro.Module.WCS.Domain.apimessage
{
    /// <summary>
    /// 接口日志仓储
    /// </summary>
    public interface IapimessageRepository : IRepository<apimessageEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<apimessageEntity>> Query(apimessageQueryModel model);
    }
}
