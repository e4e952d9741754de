using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Domain.requesttasks.Models;
using System.Threading.Tasks;
using SysaTro.Module.WCS.Domain.Wcs.Models;

namespace SysaTro.Module.WCS.Application.requesttasksService
{
    /// <summary>
    /// Contract for request task records with long ids. requestTask handles the nameplate scan
    /// report carried in a taskRequestModel, apart from the plain Add.
    /// </summary>
    public interface IrequesttasksService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(requesttasksQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(requesttasksAddModel model);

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
        Task<IResultModel> Update(requesttasksUpdateModel model);
        #region 铭牌扫码上报
        /// <summary>
        /// 铭牌扫码上报
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> requestTask(taskRequestModel model);
        #endregion
    }
}
