using SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels;
using SysaTro.Module.WCS.Domain.plcdatainsert.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.plcdatainsertService
{
    /// <summary>
    /// Contract for PLC insert records with long ids. PLCDataInsert takes a value model that is
    /// distinct from the add model used by Add.
    /// </summary>
    public interface IplcdatainsertService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(plcdatainsertQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(plcdatainsertAddModel model);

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
        Task<IResultModel> Update(plcdatainsertUpdateModel model);

        /// <summary>
        /// 添加PLC数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> PLCDataInsert(plcdatainsertAddValueModel model);
    }
}
