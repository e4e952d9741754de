using System.Threading.Tasks;
using SysaTro.Module.WCS.Application.stationdetailService.ViewModels;
using SysaTro.Module.WCS.Domain.stationdetail.Models;

namespace SysaTro.Module.WCS.Application.stationdetailService
{
    /// <summary>
    /// Contract for stationdetail records. Beyond plain create, read, update and delete,
    /// AddStationAddress and CopyStationAddress handle the PLC addresses used in standard mode.
    /// Each takes its own model rather than stationdetailAddModel or stationdetailUpdateModel, so
    /// the address inputs can change without touching the plain detail models.
    /// </summary>
    public interface IstationdetailService
    {
        /// <summary>
		/// 查询
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
        Task<IResultModel> Query(stationdetailQueryModel model);

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(stationdetailAddModel model);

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
        Task<IResultModel> Update(stationdetailUpdateModel model);

        /// <summary>
        /// 标准模式：添加站点任务编辑的PLC地址
        /// </summary>
        Task<IResultModel> AddStationAddress(stationdetailAddressAddModel model);

        /// <summary>
        /// 标准模式：复制站点任务编辑的PLC地址
        /// </summary>
        Task<IResultModel> CopyStationAddress(stationdetailAddressCopyModel model);
    }
}
