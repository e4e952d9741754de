using System;
using System.Threading.Tasks;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.runlog.Models;
using SysaTro.Module.WCS.Application.runlogService.ViewModels;

namespace SysaTro.Module.WCS.Application.runlogService
{
    /// <summary>
    /// Run log contract. Unlike the other log services its ids are Guid, so Delete and Edit take a
    /// Guid. The interface log cleanup also purges this table.
    /// </summary>
    public interface IrunlogService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(runlogQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(runlogAddModel model);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Delete(Guid id);

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Edit(Guid id);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Update(runlogUpdateModel model);
    }
}
