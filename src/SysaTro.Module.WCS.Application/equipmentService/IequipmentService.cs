using SysaTro.Module.WCS.Application.equipmentService.ViewModels;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain.equipment.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.equipmentService
{
    /// <summary>
    /// Equipment service. Besides id-based CRUD, it looks equipment up by equipment number and sets
    /// the online or offline connection status. These number-based calls take a string or a
    /// dedicated model rather than the long id.
    /// </summary>
    public interface IequipmentService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(equipmentQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(equipmentAddModel model);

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
        Task<IResultModel> Update(equipmentUpdateModel model);

        /// <summary>
        /// 查询设备
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Get(string equipmentNo);

        /// <summary>
        ///修改设备状态（在线或离线）
        /// </summary>
        /// <param name="equipmentNo">设备号</param>
        /// <param name="equipmentStatus">设备状态</param>
        /// <returns></returns>
        Task<IResultModel> UpdateConnectStatusStatus(connectStatusUpdateModel model);
    }
}
