using SysaTro.Module.WCS.Application.apimessageService.ViewModels;
using SysaTro.Module.WCS.Domain.apimessage.Models;
using System.Threading.Tasks;
using SysaTro.Lib.Config.Abstractions;

namespace SysaTro.Module.WCS.Application.apimessageService
{
    /// <summary>
    /// Service contract for interface message log records, keyed by long ids. Every call reports
    /// its outcome through an IResultModel.
    /// </summary>
    public interface IapimessageService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(apimessageQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(apimessageAddModel model);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Delete(long id);

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Edit(long id);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Update(apimessageUpdateModel model);

        /// <summary>
        /// Removes old rows from the interface log and from the related task and run log tables.
        /// The retention window in days comes from configuration.
        /// </summary>
        Task<IResultModel> DeleteLog();
    }
}
