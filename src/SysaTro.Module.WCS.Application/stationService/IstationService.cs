using SysaTro.Module.WCS.Application.stationService.ViewModels;
using SysaTro.Module.WCS.Domain.station.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.stationService
{
    /// <summary>
    /// Contract for station records. Besides the id-based Delete and Edit, Get looks a station up
    /// by its string stationNo, so a caller holding only the station number can fetch it without
    /// the long id. All results come back as IResultModel.
    /// </summary>
    public interface IstationService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(stationQueryModel model);

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(stationAddModel model);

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
        Task<IResultModel> Update(stationUpdateModel model);

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="stationNo"></param>
        /// <returns></returns>
        Task<IResultModel> Get(string stationNo);
    }
}
