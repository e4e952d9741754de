using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.WCS.Domain.methodexecute.Models;

namespace SysaTro.Module.WCS.Domain.methodexecute
{
    /// <summary>
    /// 方法执行记录表仓储
    /// </summary>
    public interface ImethodexecuteRepository : IRepository<methodexecuteEntity>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IList<methodexecuteEntity>> Query(methodexecuteQueryModel model);
    }
}
