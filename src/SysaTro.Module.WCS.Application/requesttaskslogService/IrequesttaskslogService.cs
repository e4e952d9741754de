using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.requesttaskslogService
{
    /// <summary>
    /// Contract for request task log entries with long ids. The interface log cleanup also purges
    /// this table, by CreatedTime age.
    /// </summary>
    public interface IrequesttaskslogService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(requesttaskslogQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(requesttaskslogAddModel model);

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
        Task<IResultModel> Update(requesttaskslogUpdateModel model);
    }
}
