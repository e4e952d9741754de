using SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.stackertaskslogService
{
    /// <summary>
    /// Contract for stackertaskslog records. Delete and Edit take only the long id, while Add and
    /// Update take whole models. Every method is asynchronous and hands back IResultModel, so
    /// callers read success or data from that result.
    /// </summary>
    public interface IstackertaskslogService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(stackertaskslogQueryModel model);

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(stackertaskslogAddModel model);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<IResultModel> Delete(long id);
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<IResultModel> Edit(long id);
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Update(stackertaskslogUpdateModel model);
    }
}
