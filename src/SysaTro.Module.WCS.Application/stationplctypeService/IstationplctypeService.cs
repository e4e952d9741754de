using System.Threading.Tasks;
using SysaTro.Module.WCS.Domain.stationplctype.Models;
using SysaTro.Module.WCS.Application.stationplctypeService.ViewModels;

namespace SysaTro.Module.WCS.Application.stationplctypeService
{
    /// <summary>
    /// Contract for stationplctype records, with the same five operations as the other services
    /// here. Delete and Edit take only the long id. Query, Add and Update take their own models,
    /// and every result is an IResultModel.
    /// </summary>
    public interface IstationplctypeService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(stationplctypeQueryModel model);

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(stationplctypeAddModel model);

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
        Task<IResultModel> Update(stationplctypeUpdateModel model);
    }
}
