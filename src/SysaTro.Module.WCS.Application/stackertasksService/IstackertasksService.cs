using SysaTro.Module.WCS.Application.stackertasksService.ViewModels;
using SysaTro.Module.WCS.Domain.stackertasks.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;

namespace SysaTro.Module.WCS.Application.stackertasksService
{
    /// <summary>
    /// Stacker task service: CRUD, exception marking, priority changes and resend, plus the PLC
    /// flow. stackerTasksSend takes an optional unit of work so the send can share a caller's
    /// transaction, and PosNew and TargetNew override positions; per its summary, priority 1 skips
    /// the PLC send. Separate id lookups exist for Postgres and SQL Server.
    /// </summary>
    public interface IstackertasksService
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Query(stackertasksQueryModel model);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Add(stackertasksAddModel model);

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
        Task<IResultModel> Update(stackertasksUpdateModel model);
        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> Exception(stackertasksUpdateModel model);

        #region 接收处理堆垛机任务
        /// <summary>
        /// 接收处理堆垛机任务
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> responseStackerTasks(responseStackerTasks model);
        #endregion

        #region 根据任务号下发堆垛机指令至PLC
        /// <summary>
        /// 根据任务号下发堆垛机指令至PLC,当参数priority=1时，不调用PLC下发指令
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> stackerTasksSend(taskSendPLC model, IUnitOfWork uow = null, string PosNew = null, string TargetNew = null);
        #endregion

        #region 接收堆垛机任务完成上报
        /// <summary>
        /// 接收堆垛机任务完成上报
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel<string>> reportStackerTasks(reportStackerTaskServer model);
        #endregion
        #region Postgres数据库获取堆垛机任务ID
        /// <summary>
        /// Postgres数据库获取堆垛机任务起始ID
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel<string>> getSrmTaskId();
        #endregion
        #region sqlServer数据库获取堆垛机任务起始ID
        /// <summary>
        /// ssqlServer数据库获取堆垛机任务起始ID
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel<string>> getSrmTaskIdSqlServer();
        #endregion

        /// <summary>
        /// 调整任务优先级
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> AdjustPriority(stackertasksUpdateModel model);

        /// <summary>
        /// 重新下发
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<IResultModel> TaskResend(stackertasksUpdateModel model);
    }
}
