using SysaTro.Module.WCS.Application.plcdataService.ViewModels;
using SysaTro.Module.WCS.Domain.plcdata.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.plcdataService
{
    /// <summary>
    /// Contract for PLC data records with long ids.
    /// </summary>
    public interface IplcdataService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(plcdataQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(plcdataAddModel model);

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
        Task<IResultModel> Update(plcdataUpdateModel model);
        /// <summary>
        /// InsertData takes an insertPlCData model, separate from the add model used by Add.
        /// </summary>
        Task<IResultModel> InsertData(insertPlCData model);
    }
}
