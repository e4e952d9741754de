using SysaTro.Module.WCS.Application.conveyortasksService.ViewModels;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;

namespace SysaTro.Module.WCS.Application.conveyortasksService
{
    /// <summary>
    /// Conveyor task service. It covers CRUD plus the PLC flow: receiving a task, sending it, and
    /// taking the completion report.
    /// </summary>
    public interface IconveyortasksService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(conveyortasksQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(conveyortasksAddModel model);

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
        Task<IResultModel> Update(conveyortasksUpdateModel model);
        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Exception(conveyortasksUpdateModel model);

        #region 接收处理输送机任务
        /// <summary>
        /// Receives and processes an incoming conveyor task.
        /// </summary>
        Task<IResultModel> responseConveyorTasks(responseConveyorTasks model);
        #endregion

        #region 根据任务号下发输送机指令至PLC
        /// <summary>
        /// 根据任务号下发输送机指令至PLC,当参数StartStionNew或EndStationNew不为NULL时，不调用PLC下发指令
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> conveyorTasksSend(taskSendPLC model, IUnitOfWork uow = null, string StartStionNew = null, string EndStationNew = null);
        #endregion

        #region 接收输送机任务完成上报
        /// <summary>
        /// Handles the completion report for a conveyor task.
        /// </summary>
        Task<IResultModel> reportConveyorTasks(reportConveyorTaskServer model);
        #endregion
        #region 传输机任务ID
        /// <summary>
        /// Returns a conveyor task id as a string inside the result. A separate SQL Server variant
        /// follows.
        /// </summary>
        Task<IResultModel<string>> getConveyorTaskId();
        #endregion
        #region sqlServer传输机任务ID
        /// <summary>
        /// SQL Server variant of the id lookup above.
        /// </summary>
        Task<IResultModel<string>> getConveyorTaskIdSqlServer();
        #endregion

        /// <summary>
        /// 重新下发
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> TaskResend(conveyortasksUpdateModel model);
    }
}
