/*
 * Declares the service for method-execute records. It has the standard query, add, delete,
 * edit-load and update operations. It also has three operations that take station entities
 * together with a reflected MethodBase, and one that writes a log entry from an insertLogModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Module.WCS.Application.methodexecuteService.ViewModels;
using SysaTro.Module.WCS.Domain.methodexecute.Models;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.station;
using System.Reflection;
using SysaTro.Module.WCS.Domain.Wcs.Models;

namespace SysaTro.Module.WCS.Application.methodexecuteService
{
    public interface ImethodexecuteService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(methodexecuteQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(methodexecuteAddModel model);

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
        Task<IResultModel> Update(methodexecuteUpdateModel model);

        /// <summary>
        /// Takes one station entity and the MethodBase of a reflected method.
        /// </summary>
        Task<IResultModel> LoadMethod(stationEntity stationEntity, MethodBase method);

        /// <summary>
        /// The list form of LoadMethod: it takes several station entities with one MethodBase.
        /// </summary>
        Task<IResultModel> LoadMethodLs(List<stationEntity> stationEntitys, MethodBase method);

        /// <summary>
        /// Takes the same pair of arguments as LoadMethod, one station and one MethodBase.
        /// </summary>
        Task<IResultModel> MethodHeart(stationEntity stationEntity, MethodBase method);

        /// <summary>
        /// Writes a log record built from the given insertLogModel and reports the outcome as an
        /// IResultModel.
        /// </summary>
        Task<IResultModel> InsertLog(insertLogModel insertLogModel);
    }
}
