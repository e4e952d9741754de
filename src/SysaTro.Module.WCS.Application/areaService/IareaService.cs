using System.Threading.Tasks;
using SysaTro.Module.WCS.Application.areaService.ViewModels;
using SysaTro.Module.WCS.Domain.area.Models;


namespace SysaTro.Module.WCS.Application.areaService
{
    /// <summary>
    /// Contract for storage area records, keyed by int ids. Get returns the raw entity for lookups,
    /// while Edit returns an update model; in the shown implementation Delete is a soft delete.
    /// </summary>
    public interface IareaService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(areaQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(areaAddModel model);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Delete(int id);

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Edit(int id);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Update(areaUpdateModel model);

        /// <summary>
        /// 根据库区ID获取对应库区数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<IResultModel> Get(int id);
    }
}
