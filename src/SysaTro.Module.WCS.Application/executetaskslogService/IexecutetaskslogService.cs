using SysaTro.Module.WCS.Application.executetaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.executetaskslog.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.executetaskslogService
{
    /// <summary>
    /// Contract for execute task log records with long ids. This table is not among those purged by
    /// the interface log cleanup.
    /// </summary>
    public interface IexecutetaskslogService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(executetaskslogQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(executetaskslogAddModel model);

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
        Task<IResultModel> Update(executetaskslogUpdateModel model);
    }
}
