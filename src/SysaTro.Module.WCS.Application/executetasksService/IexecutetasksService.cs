using SysaTro.Module.WCS.Application.executetasksService.ViewModels;
using SysaTro.Module.WCS.Domain.executetasks.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.executetasksService
{
    /// <summary>
    /// Contract for execute task records with long ids. The interface log cleanup also purges this
    /// table, by CreatedTime age.
    /// </summary>
    public interface IexecutetasksService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(executetasksQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(executetasksAddModel model);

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
        Task<IResultModel> Update(executetasksUpdateModel model);
    }
}
