using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.conveyortaskslogService
{
    /// <summary>
    /// Contract for conveyor task log entries, keyed by long ids. The interface log cleanup also
    /// purges this table once rows pass the retention age.
    /// </summary>
    public interface IconveyortaskslogService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(conveyortaskslogQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(conveyortaskslogAddModel model);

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
        Task<IResultModel> Update(conveyortaskslogUpdateModel model);
    }
}
