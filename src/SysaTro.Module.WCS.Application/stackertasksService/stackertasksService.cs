/*
 * Manages stacker-crane tasks through their lifecycle: listing live or archived rows, creating
 * them, dispatching them to a crane, marking exceptions, and cancelling, completing or reporting
 * them. Tasks begin in state 待创建, move to 已入队 in stackerTasksSend, and are matched again by
 * facilityTaskId in reportStackerTasks. TaskResend puts a task back to 待创建. Cancelling, completing
 * and reporting move a task out of the live table with the same pattern: write a stacker log row,
 * delete the live row, add an execution-trail row, and optionally archive and delete the linked
 * request task. Those writes share one unit of work that is committed after every step succeeds.
 * responseStackerTasks will only cancel or complete a task after Exception has set its
 * exceptionFlag to "Exception".
 */
using AutoMapper;
using SysaTro.Lib.Config.Abstractions;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using SysaTro.Lib.Utils.Core.Helpers;
using SysaTro.Module.WCS.Application.executetasksService.ViewModels;
using SysaTro.Module.WCS.Application.executetasksService;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.requesttaskslogService;
using SysaTro.Module.WCS.Application.requesttasksService;
using SysaTro.Module.WCS.Application.stackertasksService.ViewModels;
using SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.stackertaskslogService;
using SysaTro.Module.WCS.Application.toolsService;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;
using SysaTro.Module.WCS.Domain.stackertasks.Models;
using SysaTro.Module.WCS.Domain.stackertasks;
using SysaTro.Module.WCS.Domain.stackertaskslog;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Infrastructure.Repositories;
using SysaTro.Module.WCS.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System;
using Dapper;
using static Dapper.SqlMapper;

namespace SysaTro.Module.WCS.Application.stackertasksService
{
    /// <summary>
    /// stackertasksService
    /// 堆垛机任务接口实现
    /// </summary>
    public class stackertasksService : IstackertasksService
    {
        /// <summary>
        /// Used to copy tasks into log add models, log entities, execution-trail entities, update
        /// models and report models, and back into entities on Update.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Holds the live stacker tasks; a row is deleted here once it has been archived to the log
        /// table.
        /// </summary>
        private readonly IstackertasksRepository _repository;
        /// <summary>
        /// Receives the archived copy of a stacker task when it is cancelled, completed or
        /// reported; Query reads it for finished tasks.
        /// </summary>
        private readonly IstackertaskslogRepository _stackertaskslogRepository;
        /// <summary>
        /// Request tasks linked to a stacker task through refTaskId; a linked request task is
        /// archived and deleted together with its stacker task.
        /// </summary>
        private readonly IrequesttasksRepository _requesttasksRepository;
        private readonly IrequesttaskslogRepository _requesttaskslogRepository;
        /// <summary>
        /// Receives a new row at each recorded step (dispatch, cancel, complete, report, resend),
        /// forming the task's execution trail; this class only adds to it.
        /// </summary>
        private readonly IexecutetasksRepository _executetasksRepository;
        /// <summary>
        /// Read in reportStackerTasks to find the enabled interface entry used for the outbound
        /// report call.
        /// </summary>
        private readonly IConfigProvider _configProvider;
        private readonly ItoolsService _toolsService;
        /// <summary>
        /// Supplies units of work for the grouped writes and raw connections for the
        /// sequence-number queries.
        /// </summary>
        private readonly WCSDbContext _dbContext;

        /// <summary>
        /// Stores the injected dependencies; the class keeps no other state between calls.
        /// </summary>
        public stackertasksService(IMapper mapper,
            IstackertasksRepository repository,
            IstackertaskslogRepository stackertaskslogRepository,
            IrequesttasksRepository requesttasksRepository,
            IrequesttaskslogRepository requesttaskslogRepository,
            IexecutetasksRepository executetasksRepository,
             IConfigProvider ConfigProvider,
             ItoolsService toolsService,
             WCSDbContext dbContext)
        {
            _mapper = mapper;
            _repository = repository;
            _stackertaskslogRepository = stackertaskslogRepository;
            _requesttasksRepository = requesttasksRepository;
            _requesttaskslogRepository = requesttaskslogRepository;
            _executetasksRepository = executetasksRepository;
            _configProvider = ConfigProvider;
            _toolsService = toolsService;
            _dbContext = dbContext;
        }

        /// <summary>
        /// 获取堆垛机任务列表----区域查询
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Query(stackertasksQueryModel model)
        {
            // Only an explicit false reads the live table; every other value of IsFinished is
            // served from the stacker log table.
            if (model.IsFinished == false)
            {
                var result = new QueryResultModel<stackertasksEntity>();
                result.Rows = await _repository.Query(model);
                // Total is read from the model after the awaited query, so any count the
                // repository writes back onto the model is picked up.
                result.Total = model.TotalCount;
                return ResultModel.Success(result);
            }
            else
            {
                // The query is mapped to a log query model, so the count must be read from
                // logModel rather than model, as the next lines do.
                var logModel = _mapper.Map<stackertaskslogQueryModel>(model);
                var logResult = new QueryResultModel<stackertaskslogEntity>();
                logResult.Rows = await _stackertaskslogRepository.Query(logModel);
                logResult.Total = logModel.TotalCount;

                return ResultModel.Success(logResult);
            }
        }

        /// <summary>
        /// 堆垛机任务添加
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Add(stackertasksAddModel model)
        {
            // Inserts the mapped entity as given; unlike the taskState "1" path of
            // responseStackerTasks, no state, facilityTaskId or remark defaults are set here.
            var entity = _mapper.Map<stackertasksEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }

        /// <summary>
        /// 堆垛机任务取消
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Delete(long id)
        {
            // Manual cancel, with three branches: linked request task found, refTaskId set but no
            // request row found, or no refTaskId. Each branch archives the stacker task with state
            // 取消 and adds a trail row 人工取消任务. Any exception becomes a failed result carrying its
            // message.
            try
            {
                // A null result leads to the not-found message at the end of this block.
                var Task = await _repository.Find(t => t.Id == id, true).FirstAsync();
                if (Task != null)
                {
                    // A non-empty refTaskId ties this stacker task to a request task by that
                    // request task's taskId.
                    if (!string.IsNullOrEmpty(Task.refTaskId))
                    {
                        var TaskRequset = await _requesttasksRepository.Find(t => t.taskId == Task.refTaskId, true).FirstAsync();
                        if (TaskRequset != null)
                        {
                            var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(Task);
                            // The archived copy carries the cancelled state, while the live row is
                            // deleted below and never updated.
                            TasklogAdd.facilityTaskState = FacilityTaskState.取消;

                            var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                            // DeletedTime records when the task was archived; CreatedTime and
                            // ModifiedTime are copied from the live row so the log keeps the
                            // task's own history instead of whatever the mapper produced.
                            Tasklog.DeletedTime = DateTime.Now;
                            Tasklog.CreatedTime = Task.CreatedTime;
                            Tasklog.ModifiedTime = Task.ModifiedTime;

                            // The request task goes through its add model before becoming a log
                            // entity; its original CreatedTime is restored and ModifiedTime
                            // becomes the archive moment.
                            var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(TaskRequset);
                            var requesttasklog = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                            requesttasklog.ModifiedTime = DateTime.Now;
                            requesttasklog.CreatedTime = TaskRequset.CreatedTime;

                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);
                            executetasksEntity.CreatedTime = DateTime.Now;
                            // The trail row records a manual cancel at the task's start position
                            // posCode.
                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.人工取消任务;
                            executetasksEntity.currentStation = Task.posCode;
                            // All five writes below share this unit of work, and the using
                            // declaration disposes it on every return path of this branch.
                            using var uow = _dbContext.NewUnitOfWork();
                            // The && chain runs the writes in order and stops at the first one
                            // that returns false. For example, if the stacker delete returns
                            // false, the trail insert and the request archive never run, Res is
                            // false, and Commit is not reached.
                            var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                && await _repository.DeleteAsync(Task.Id, uow)
                                && await _executetasksRepository.AddAsync(executetasksEntity, uow)
                                && await _requesttaskslogRepository.AddAsync(requesttasklog, uow)
                                && await _requesttasksRepository.DeleteAsync(TaskRequset.Id, uow);

                            if (Res)
                            {
                                // Commit is reached only when every chained write returned true.
                                uow.Commit();
                                return ResultModel.Success();
                            }
                            else
                            {
                                return ResultModel.Failed("任务取消失败!");
                            }
                        }
                        else
                        {
                            // refTaskId is set but no request task matched it, so only the stacker
                            // task is archived, using the same three writes.
                            var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(Task);
                            TasklogAdd.facilityTaskState = FacilityTaskState.取消;

                            var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                            Tasklog.DeletedTime = DateTime.Now;
                            Tasklog.CreatedTime = Task.CreatedTime;
                            Tasklog.ModifiedTime = Task.ModifiedTime;

                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);
                            executetasksEntity.CreatedTime = DateTime.Now;
                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.人工取消任务;
                            executetasksEntity.currentStation = Task.posCode;
                            using var uow = _dbContext.NewUnitOfWork();
                            var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                && await _repository.DeleteAsync(Task.Id, uow)
                                && await _executetasksRepository.AddAsync(executetasksEntity, uow);

                            if (Res)
                            {
                                uow.Commit();
                                return ResultModel.Success();
                            }
                            else
                            {
                                return ResultModel.Failed("任务取消失败!");
                            }
                        }
                    }
                    else
                    {
                        // Without a refTaskId there is no request task to touch; the inner braces
                        // only scope the variables of this branch.
                        var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(Task);
                        TasklogAdd.facilityTaskState = FacilityTaskState.取消;
                        {
                            var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                            Tasklog.DeletedTime = DateTime.Now;
                            Tasklog.CreatedTime = Task.CreatedTime;
                            Tasklog.ModifiedTime = Task.ModifiedTime;
                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);
                            executetasksEntity.CreatedTime = DateTime.Now;
                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.人工取消任务;
                            executetasksEntity.currentStation = Task.posCode;
                            using var uow = _dbContext.NewUnitOfWork();
                            var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                && await _repository.DeleteAsync(Task.Id, uow)
                                && await _executetasksRepository.AddAsync(executetasksEntity, uow);

                            if (Res)
                            {
                                uow.Commit();
                                return ResultModel.Success();
                            }
                            else
                            {
                                return ResultModel.Failed("任务取消失败!");
                            }
                        }
                    }
                }
                else
                {
                    return ResultModel.Failed("无此输送线任务!");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups, mapping or writes ends here with its message
                // appended.
                return ResultModel.Failed("任务删除异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 堆垛机任务标记异常
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Exception(stackertasksUpdateModel model)
        {
            // Sets the flag that responseStackerTasks checks before it allows a cancel (taskState
            // "2") or a completion (taskState "3").
            var Task = await _repository.GetAsync(model.Id);
            if (Task != null)
            {
                // The exact string "Exception" counts as already flagged; any other value,
                // including null or the empty string that TaskResend writes, can be flagged.
                if (Task.exceptionFlag == "Exception")
                {
                    return ResultModel.Failed("此任务已经被标记为异常!不可重复标记!");
                }
                else
                {
                    Task.exceptionFlag = "Exception";
                    // This update is not part of a unit of work; its boolean result chooses the
                    // reply.
                    if (await _repository.UpdateAsync(Task))
                    {
                        return ResultModel.Success();
                    }
                    else
                    {
                        return ResultModel.Failed("此任务标记异常失败!");
                    }
                }
            }
            else
            {
                return ResultModel.Failed("此任务不存在或已完成!请重新查询!");
            }
        }
        //堆垛机任务查询-----编辑----采用修改异常字段
        public async Task<IResultModel> Edit(long id)
        {
            // Returns the task as an update model for editing; a missing id gives NotExists.
            var entity = await _repository.GetAsync(id);
            if (entity == null)
                return ResultModel.NotExists;
            var model = _mapper.Map<stackertasksUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        //堆垛机任务查询----编辑----采用修改异常字段
        public async Task<IResultModel> Update(stackertasksUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null)
                return ResultModel.NotExists;
            // AutoMapper copies the mapped members of model onto the loaded entity in place, so
            // members outside the mapping keep their stored values before the update.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        /// <summary>
        /// 堆垛机任务下发接口--PLC下发
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> responseStackerTasks(responseStackerTasks model)
        {
            // Entry point for the crane side, dispatched on the string taskState: "1" creates, "2"
            // cancels, "3" completes, and anything else is rejected with the value echoed.
            // Exceptions return the full ex.ToString() text.
            try
            {
                //任务状态1：下发任务
                if (model.taskState == "1")
                {
                    //检查任务号是否重复
                    var taskIDCheck = await _repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    // A taskId already present in the live table is rejected before the container
                    // check runs.
                    if (taskIDCheck != null)
                    {
                        return ResultModel.Failed("任务号:" + model.taskId + "的任务已存在!不可重复下发");
                    }
                    // A second live task for the same container is rejected even when its taskId
                    // differs. For example, a new task T2 for container C01 fails while T1 for C01
                    // is still live.
                    var containerCodeCheck = await _repository.Find(t => t.containerCode == model.containerCode, true).FirstAsync();
                    if (containerCodeCheck != null)
                    {
                        return ResultModel.Failed("载具号:" + model.containerCode + "的任务已存在!不可重复下发");
                    }
                    else
                    {
                        var task = _mapper.Map<stackertasksEntity>(model);
                        // New tasks start as 待创建 with an empty facilityTaskId and remark;
                        // stackerTasksSend accepts only this state and fills in facilityTaskId.
                        task.facilityTaskState = FacilityTaskState.待创建;
                        task.facilityTaskId = "";
                        task.facilitytaskRemark = "";
                        var result = await _repository.AddAsync(task);
                        return ResultModel.Result(result);
                    }
                }
                //任务取消
                else if (model.taskState == "2")
                {
                    //检查任务号是否存在
                    var GetTask = await _repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    // A cancel is allowed only for a task whose exceptionFlag equals "Exception";
                    // the null check comes first so that Equals is never called on null.
                    if (GetTask != null)
                    {
                        //判断当前是否异常
                        if (GetTask.exceptionFlag != null && GetTask.exceptionFlag.Equals("Exception"))
                        {
                            //是否是请求任务 是 将请求任务取消
                            if (!string.IsNullOrEmpty(GetTask.refTaskId))
                            {
                                var requsetTask = await _requesttasksRepository.Find(t => t.taskId == GetTask.refTaskId, true).FirstAsync();
                                if (requsetTask != null)
                                {
                                    var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                    // This path archives with 已取消, which differs from the 取消 state
                                    // used by the manual Delete.
                                    TasklogAdd.facilityTaskState = FacilityTaskState.已取消;

                                    var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                                    Tasklog.DeletedTime = DateTime.Now;
                                    Tasklog.CreatedTime = GetTask.CreatedTime;
                                    Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                    var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(requsetTask);
                                    var requesttasklog = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                                    requesttasklog.ModifiedTime = DateTime.Now;
                                    requesttasklog.CreatedTime = requsetTask.CreatedTime;

                                    var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);
                                    executetasksEntity.CreatedTime = DateTime.Now;
                                    // The trail row records a crane-side cancel rather than the
                                    // manual cancel state used by Delete.
                                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.堆垛机任务取消;
                                    executetasksEntity.currentStation = GetTask.posCode;
                                    using var uow = _dbContext.NewUnitOfWork();
                                    // As in Delete, the writes short-circuit on the first false,
                                    // and the commit below runs only when all five succeed.
                                    var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                    && await _repository.DeleteAsync(GetTask.Id, uow)
                                    && await _executetasksRepository.AddAsync(executetasksEntity, uow)
                                      && await _requesttaskslogRepository.AddAsync(requesttasklog, uow)
                                    && await _requesttasksRepository.DeleteAsync(requsetTask.Id, uow);

                                    if (Res)
                                    {
                                        uow.Commit();
                                        return ResultModel.Success();
                                    }
                                    else
                                    {
                                        return ResultModel.Failed("任务取消失败!");
                                    }
                                }


                                // Reached only when refTaskId is set but no request task matched,
                                // because the found branch above returns on both outcomes; only
                                // the stacker task is archived.
                                var TasklogAdd1 = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                TasklogAdd1.facilityTaskState = FacilityTaskState.已取消;

                                var Tasklog1 = _mapper.Map<stackertaskslogEntity>(TasklogAdd1);
                                Tasklog1.DeletedTime = DateTime.Now;
                                Tasklog1.CreatedTime = GetTask.CreatedTime;
                                Tasklog1.ModifiedTime = GetTask.ModifiedTime;
                                var executetasksEntity1 = _mapper.Map<executetasksEntity>(GetTask);
                                executetasksEntity1.CreatedTime = DateTime.Now;
                                executetasksEntity1.facilityTaskState = FacilityTaskExcuteState.堆垛机任务取消;
                                executetasksEntity1.currentStation = GetTask.posCode;
                                // A separately named unit of work, because uow is already declared
                                // in the enclosing block scope above.
                                using var uow1 = _dbContext.NewUnitOfWork();
                                var Res1 = await _stackertaskslogRepository.AddAsync(Tasklog1, uow1)
                                        && await _repository.DeleteAsync(GetTask.Id, uow1)
                                        && await _executetasksRepository.AddAsync(executetasksEntity1, uow1);

                                if (Res1)
                                {
                                    uow1.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务取消失败!");
                                }
                            }
                            else
                            {
                                // No linked request task: the same three archive writes are used.
                                var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                TasklogAdd.facilityTaskState = FacilityTaskState.已取消;

                                var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                                Tasklog.DeletedTime = DateTime.Now;
                                Tasklog.CreatedTime = GetTask.CreatedTime;
                                Tasklog.ModifiedTime = GetTask.ModifiedTime;
                                var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);
                                executetasksEntity.CreatedTime = DateTime.Now;
                                executetasksEntity.facilityTaskState = FacilityTaskExcuteState.堆垛机任务取消;
                                executetasksEntity.currentStation = GetTask.posCode;
                                using var uow = _dbContext.NewUnitOfWork();
                                var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                && await _repository.DeleteAsync(GetTask.Id, uow)
                                && await _executetasksRepository.AddAsync(executetasksEntity, uow);

                                if (Res)
                                {
                                    uow.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务取消失败!");
                                }
                            }
                        }
                        else
                        {
                            // A task that was never flagged through Exception cannot be cancelled
                            // from this interface.
                            return ResultModel.Failed("任务:" + model.taskId + "未标记为异常!不可取消!");
                        }
                    }
                    else
                    {
                        return ResultModel.Failed("无此任务:" + model.taskId);
                    }
                }
                //任务完成
                else if (model.taskState == "3")
                {
                    //检查任务号是否存在
                    var GetTask = await _repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    // Completion mirrors the cancel path above: it needs the same exception flag
                    // and the same three branches, but archives with 已完成 and records 堆垛机任务完成 in
                    // the trail.
                    if (GetTask != null)
                    {
                        //判断当前是否异常
                        if (GetTask.exceptionFlag != null && GetTask.exceptionFlag.Equals("Exception"))
                        {
                            //是否是请求任务 是 将请求任务取消
                            if (!string.IsNullOrEmpty(GetTask.refTaskId))
                            {
                                var requsetTask = await _requesttasksRepository.Find(t => t.taskId == GetTask.refTaskId, true).FirstAsync();
                                if (requsetTask != null)
                                {
                                    var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                    // The log copy is stored as completed even though it is
                                    // removed through the same delete as a cancel.
                                    TasklogAdd.facilityTaskState = FacilityTaskState.已完成;

                                    var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                                    Tasklog.DeletedTime = DateTime.Now;
                                    Tasklog.CreatedTime = GetTask.CreatedTime;
                                    Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                    var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(requsetTask);
                                    var requesttasklog = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                                    requesttasklog.ModifiedTime = DateTime.Now;
                                    requesttasklog.CreatedTime = requsetTask.CreatedTime;

                                    var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);
                                    executetasksEntity.CreatedTime = DateTime.Now;
                                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.堆垛机任务完成;
                                    executetasksEntity.currentStation = GetTask.posCode;
                                    using var uow = _dbContext.NewUnitOfWork();
                                    // The writes short-circuit on the first false; a failure
                                    // returns the manual-completion failure message without
                                    // committing.
                                    var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                    && await _repository.DeleteAsync(GetTask.Id, uow)
                                    && await _executetasksRepository.AddAsync(executetasksEntity, uow)
                                       && await _requesttaskslogRepository.AddAsync(requesttasklog, uow)
                                    && await _requesttasksRepository.DeleteAsync(requsetTask.Id, uow);

                                    if (Res)
                                    {
                                        uow.Commit();
                                        return ResultModel.Success();
                                    }
                                    else
                                    {
                                        return ResultModel.Failed("任务手动完成失败!");
                                    }
                                }


                                // Reached only when refTaskId is set but no matching request task
                                // exists.
                                var TasklogAdd1 = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                TasklogAdd1.facilityTaskState = FacilityTaskState.已完成;

                                var Tasklog1 = _mapper.Map<stackertaskslogEntity>(TasklogAdd1);
                                Tasklog1.DeletedTime = DateTime.Now;
                                Tasklog1.CreatedTime = GetTask.CreatedTime;
                                Tasklog1.ModifiedTime = GetTask.ModifiedTime;
                                var executetasksEntity1 = _mapper.Map<executetasksEntity>(GetTask);
                                executetasksEntity1.CreatedTime = DateTime.Now;
                                executetasksEntity1.facilityTaskState = FacilityTaskExcuteState.堆垛机任务完成;
                                executetasksEntity1.currentStation = GetTask.posCode;
                                using var uow1 = _dbContext.NewUnitOfWork();
                                var Res1 = await _stackertaskslogRepository.AddAsync(Tasklog1, uow1)
                                        && await _repository.DeleteAsync(GetTask.Id, uow1)
                                        && await _executetasksRepository.AddAsync(executetasksEntity1, uow1);

                                if (Res1)
                                {
                                    uow1.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务手动完成失败!");
                                }
                            }
                            else
                            {
                                // No refTaskId: only the stacker task is archived as completed.
                                var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(GetTask);
                                TasklogAdd.facilityTaskState = FacilityTaskState.已完成;

                                var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                                Tasklog.DeletedTime = DateTime.Now;
                                Tasklog.CreatedTime = GetTask.CreatedTime;
                                Tasklog.ModifiedTime = GetTask.ModifiedTime;
                                var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);
                                executetasksEntity.CreatedTime = DateTime.Now;
                                executetasksEntity.facilityTaskState = FacilityTaskExcuteState.堆垛机任务完成;
                                executetasksEntity.currentStation = GetTask.posCode;
                                using var uow = _dbContext.NewUnitOfWork();
                                var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                                && await _repository.DeleteAsync(GetTask.Id, uow)
                                && await _executetasksRepository.AddAsync(executetasksEntity, uow);

                                if (Res)
                                {
                                    uow.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务手动完成失败!");
                                }
                            }
                        }
                        else
                        {
                            return ResultModel.Failed("任务:" + model.taskId + "未标记为异常!不可取消!");
                        }
                    }
                    else
                    {
                        return ResultModel.Failed("无此任务:" + model.taskId);
                    }
                }
                else
                {
                    // Any taskState other than "1", "2" or "3", including null, is reported back
                    // as unknown.
                    return ResultModel.Failed("未知的任务状态:" + model.taskState);
                }
            }
            catch (Exception ex)
            {
                return ResultModel.Failed("堆垛机任务下发异常：" + ex?.ToString());
            }
        }
        /// <summary>
        /// 堆垛机任务下发接口--设备段下发
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> stackerTasksSend(taskSendPLC model, IUnitOfWork uow = null, string PosNew = null, string TargetNew = null)
        {
            // result starts true and is cleared by any failing step. hasTran records whether the
            // caller supplied the unit of work.
            bool result = true;
            string Msg = string.Empty;
            bool hasTran = true;
            // Without a caller-supplied unit of work, this method creates one and owns its commit,
            // rollback and disposal. With one supplied, the writes join it and the caller must
            // commit it.
            if (uow == null)
            {
                //ef 连接在事务内部可以共享，若是dapper则必须使用事务
                uow = _dbContext.NewUnitOfWork();
                hasTran = false;
            }
            try
            {
                var Task = await _repository.Find(t => t.Id == model.id, true).FirstAsync();

                if (Task != null)
                {
                    // Only tasks still in 待创建 are dispatched; any other state fails and the
                    // current state is put in the message.
                    if (Task.facilityTaskState == FacilityTaskState.待创建)
                    {
                        // Non-null overrides replace the start or target position before the
                        // update; null leaves the stored value, while an empty string would
                        // overwrite it.
                        if (PosNew != null)
                        {
                            Task.posCode = PosNew;
                        }
                        if (TargetNew != null)
                        {
                            Task.targetPos = TargetNew;
                        }
                        Task.facilityEquipment = model.SrmNo;
                        // facilityTaskId and 已入队 are exactly what reportStackerTasks matches on
                        // later, so a task becomes reportable only after this step.
                        Task.facilityTaskId = model.taskId;
                        Task.facilityTaskState = FacilityTaskState.已入队;

                        Task.facilitytaskRemark = model.Remark;
                        Task.ModifiedTime = DateTime.Now;
                        result = await _repository.UpdateAsync(Task, uow);

                        // No trail state is set here, so the trail row keeps whatever the mapper
                        // copies from the updated task.
                        var executetasksEntity = _mapper.Map<executetasksEntity>(Task);
                        executetasksEntity.CreatedTime = DateTime.Now;
                        executetasksEntity.currentStation = Task.posCode;
                        // The non-short-circuit &= still runs this insert after a failed update,
                        // but result stays false. For example, update false and insert true gives
                        // false.
                        result &= await _executetasksRepository.AddAsync(executetasksEntity, uow);
                    }
                    else
                    {
                        result = false;
                        Msg = "此堆垛机任务状态不符合,任务状态:" + Task.facilityTaskState;
                    }
                }
                else
                {
                    result = false;
                    Msg = "无此堆垛机任务:" + model.id;
                }

                // Commits only a unit of work this method created, and only when every step
                // succeeded; a caller's unit of work is left for the caller to commit.
                if (!hasTran)
                {
                    if (result)
                        uow.Commit();
                }
                if (result == true)
                {
                    return ResultModel.Success();
                }
                else
                {
                    return ResultModel.Failed(Msg);
                }
            }
            catch (Exception ex)
            {
                // Clearing result lets the finally block roll back a unit of work this method
                // owns.
                result = false;
                return ResultModel.Failed("堆垛机任务下发异常：" + ex?.ToString());
            }
            finally
            {
                // Rollback and Dispose apply only to a unit of work created here; a
                // caller-supplied one is not rolled back or disposed here.
                if (!hasTran && !result)
                {
                    uow.Rollback();
                }
                if (!hasTran) uow.Dispose();
            }

        }
        /// <summary>
        /// 堆垛机任务上报接口
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel<string>> reportStackerTasks(reportStackerTaskServer model)
        {
            // Checks the interface entry first, then finds the queued task, archives it as 执行中,
            // and calls the external interface. The unit of work is committed only after both the
            // database writes and the API call succeed.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                var _config = _configProvider.Get<WCSConfig>();
                InterfaceConfiguration interfaceConfiguration = null;
                // An enabled entry with AreaId 0 takes precedence over any per-area entry. For
                // example, with enabled entries for area 0 and area 3 and a report for area 3, the
                // area 0 entry is used.
                var allAreasConfig = _config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机任务上报" && it.AreaId == 0);
                if(allAreasConfig == null)
                {
                    var areaConfig = _config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机任务上报" && it.AreaId == model.areaId);
                    // With no area 0 entry and no entry for the reporting area, the call fails
                    // before any task lookup or write.
                    if (areaConfig == null)
                    {
                        return resultModel.Failed("未配置堆垛机任务上报接口");
                    }
                    interfaceConfiguration = areaConfig;
                }
                else
                {
                    interfaceConfiguration = allAreasConfig;
                }
                
                //检查任务号是否存在   检查是否有已入队的此任务
                var task = await _repository.Find(t => t.facilityTaskId == model.taskId 
                &&t.whsChannel==model.Channel&&t.areaId==model.areaId&&t.facilityTaskState== FacilityTaskState.已入队, true).FirstAsync();
                // The lookup matches facilityTaskId (assigned in stackerTasksSend), channel, area
                // and state 已入队, so a task that was never dispatched, or that was resent, is not
                // found.
                if (task != null)
                {
                    requesttasksEntity requsetTask = null;
                    // The state change is made on the loaded entity before the mappings below, so
                    // copies made from task afterwards see 执行中.
                    task.facilityTaskState = FacilityTaskState.执行中;
                    if (!string.IsNullOrEmpty(task.refTaskId))
                    {
                        // A linked request task is optional; when none is found, only the stacker
                        // task is archived.
                        requsetTask = await _requesttasksRepository.Find(t => t.taskId == task.refTaskId, true).FirstAsync();
                    }

                    var executetasksEntity = _mapper.Map<executetasksEntity>(task);
                    // The trail row marks the hand-over with this state, overriding whatever the
                    // mapper copied.
                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.智能仓库系统已接收;
                    //立库任务完成后 穿梭车的起点为 立库任务的目标位置
                    executetasksEntity.currentStation = task.targetPos;
                    executetasksEntity.CreatedTime = DateTime.Now;

                    var TasklogAdd = _mapper.Map<stackertaskslogAddModel>(task);
                    TasklogAdd.facilityTaskState = FacilityTaskState.执行中;
                    var Tasklog = _mapper.Map<stackertaskslogEntity>(TasklogAdd);
                    // As in the other archive paths, the log keeps the task's own creation and
                    // modification times and stamps DeletedTime with now.
                    Tasklog.DeletedTime = DateTime.Now;
                    Tasklog.CreatedTime = task.CreatedTime;
                    Tasklog.ModifiedTime = task.ModifiedTime;
                    using var uow = _dbContext.NewUnitOfWork();
                    // These writes are pending in the unit of work; nothing is committed until the
                    // API call below succeeds.
                    var Res = await _stackertaskslogRepository.AddAsync(Tasklog, uow)
                         && await _repository.DeleteAsync(task.Id, uow)
                         && await _executetasksRepository.AddAsync(executetasksEntity, uow);
                    if (requsetTask != null)
                    {
                        var requesttaskslogAddModel= _mapper.Map<requesttaskslogAddModel>(requsetTask);
                        var requesttasklog = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                        requesttasklog.ModifiedTime = DateTime.Now;
                        requesttasklog.CreatedTime = requsetTask.CreatedTime;
                        // The request archive joins the chain with &&, so it is skipped when an
                        // earlier write already returned false.
                        Res = Res && await _requesttaskslogRepository.AddAsync(requesttasklog, uow)
                              && await _requesttasksRepository.DeleteAsync(requsetTask.Id, uow);
                    }
                  
                   
                    // The external call is made only after every pending write returned true.
                    if (Res)
                    {
                        var reportModel = _mapper.Map<reportStackerTask>(task);
                        // The report id is string concatenation of the prefix's integer text and
                        // the next generated id, not an arithmetic sum. For example, prefix text
                        // "P" and id "N" give "PN".
                        reportModel.taskId = OrderPrefix.堆垛机任务上报.ToInt().ToString() + IdHelper.NextId().ToString();
                        var apiResult = await _toolsService.RequestApi(reportModel, interfaceConfiguration, model.areaId, reportModel.reqSource, reportModel.taskId);
                        // When the API call fails, Commit is never reached and the failure message
                        // from the API result is returned.
                        if (apiResult.Successful)
                        {
                            uow.Commit();
                            // For empty-pallet inbound tasks, the reply data is the container and
                            // target joined by "&". For example, C01 and T09 give "C01&T09"; other
                            // task types return null data.
                            if (task.taskType == TaskType.空托盘入库任务)
                            {
                                return resultModel.Success($"{task.containerCode}&{task.targetPos}", "success");
                            }
                            else
                            {
                                return resultModel.Success(null, "success");
                            }
                        }
                        else
                        {
                            return resultModel.Failed(apiResult.Msg);
                        }
                    }
                    else
                    {
                        return resultModel.Failed("堆垛机任务上报失败");
                    }

                }
                else
                {
                    return resultModel.Failed("无此任务号:" + model.taskId + "正在执行的堆垛机任务!");
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the config lookup, queries, writes or API call return the full
                // exception text.
                return resultModel.Failed("输送线任务上报异常：" + ex?.ToString());
            }
        }
        /// <summary>
        /// 获取srm任务号
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel<string>> getSrmTaskId()
        {
            // Runs the synchronous Dapper query on the thread pool with its own connection,
            // disposed by the using block; exceptions thrown inside propagate through the await to
            // the catch below.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                return await Task.Run(() =>
                {
                    using (var conn = _dbContext.NewConnection())
                    {
                        // Dapper maps the column aliased WorkOrder onto the WorkOrder type; the
                        // result is read from its workOrder member.
                        var sql = "select  getSequenceNoSrm('SrmTaskID',3) as WorkOrder";
                        var data = conn.Query<WorkOrder>(sql).AsList();
                        if (data != null && data.Count > 0)
                        {
                            // Substring(2, 6) of the eight-character yyyyMMdd text drops the first
                            // two year digits, leaving yyMMdd. The sequence value is appended
                            // unpadded.
                            return resultModel.Success(DateTime.Now.ToString("yyyyMMdd").Substring(2, 6) + data[0].workOrder, "success");
                        }
                        else
                        {
                            return resultModel.Failed("获取堆垛机任务号失败!");
                        }
                    }

                });
            }
            catch (Exception ex)
            {
                // Both connection failures and query failures arrive here with only the exception
                // message.
                return resultModel.Failed("调用接口异常:" + ex.Message);
            }
        }
        /// <summary>
        /// 获取srm任务号
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel<string>> getSrmTaskIdSqlServer()
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                // Same flow as getSrmTaskId, but reads the next value of a SQL Server sequence
                // instead of calling a database function.
                return await Task.Run(() =>
                {
                    using (var conn = _dbContext.NewConnection())
                    {
                        var sql = "SELECT NEXT VALUE FOR [dbo].[getSequenceNoSrm] as WorkOrder";
                        var data = conn.Query<WorkOrder>(sql).AsList();
                        if (data != null && data.Count > 0)
                        {
                            // The sequence value is left-padded to at least three digits. For
                            // example, "7" becomes "007", while "1234" is left unchanged.
                            return resultModel.Success(DateTime.Now.ToString("yyyyMMdd").Substring(2, 6) +data[0].workOrder.PadLeft(3,'0'), "success");
                        }
                        else
                        {
                            return resultModel.Failed("获取堆垛机任务号失败!");
                        }
                    }

                });
            }
            catch (Exception ex)
            {
                return resultModel.Failed("调用接口异常:" + ex.Message);
            }
        }
        /// <summary>
        /// 堆垛机任务优先级调整
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> AdjustPriority(stackertasksUpdateModel model)
        {
            try
            {
                // Only the Id of the model is used; the new priority is a fixed value.
                var StackerTask = await _repository.Find(t => t.Id == model.Id, true).FirstAsync();

                if (StackerTask != null)
                {
                    // Priority can be changed only before dispatch, while the task is still in
                    // 待创建.
                    if (StackerTask.facilityTaskState == FacilityTaskState.待创建)
                    {
                        // Every adjustment writes 1000, so repeating the call on the same task
                        // stores the same value again.
                        StackerTask.priorityLevel = 1000;
                        var Res = await _repository.UpdateAsync(StackerTask);
                        if (Res == true)
                        {
                            return ResultModel.Success();
                        }
                        else
                        {
                            return ResultModel.Failed("任务优先级调整失败!");
                        }
                    }
                    else
                    {
                        return ResultModel.Failed("此堆垛机任务当前状态不可调整优先级!");
                    }
                }
                else
                {
                    return ResultModel.Failed("无此堆垛机任务或此任务已完成!");
                }
            }
            catch (Exception ex)
            {
                // The whole exception, not just its message, is included in the failure text.
                return ResultModel.Failed($"手动调整任务优先级异常{ex}");
            }
        }

        /// <summary>
        /// 堆垛机任务状态是已入队时需要任务重发
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> TaskResend(stackertasksUpdateModel model)
        {
            // Puts a dispatched task back to 待创建 so that stackerTasksSend accepts it again.
            var Task = await _repository.GetAsync(model.Id);
            if (Task != null)
            {
                // A task in 待创建 has not been dispatched yet, so it is rejected; every other state
                // can be resent.
                if (Task.facilityTaskState == FacilityTaskState.待创建)
                {
                    return ResultModel.Failed("此任务还未下发!不可重发!");
                }
                else
                {
                    Task.facilityTaskState = FacilityTaskState.待创建;
                    // Clearing facilityTaskId means reportStackerTasks can no longer match the old
                    // crane task number.
                    Task.facilityTaskId = "";   //生成新ID
                    Task.facilityEquipment = "";   //下发堆垛机清空
                    Task.facilitytaskRemark = "";  //指令备注置空  案例:手动安排未下发指令备注
                    // Clearing the flag means responseStackerTasks cancel or complete needs the
                    // task flagged again through Exception.
                    Task.exceptionFlag = "";   //异常标记清空
                    // The update and the later trail insert run without a shared unit of work.
                    // Success is returned once the update succeeds, and the insert's result does
                    // not change the reply.
                    if (await _repository.UpdateAsync(Task))
                    {
                        var executetasksEntity = _mapper.Map<executetasksEntity>(Task);
                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.人工重发任务;
                        executetasksEntity.CreatedTime = DateTime.Now;
                        // The trail row for a resend has an empty current station instead of the
                        // task's position.
                        executetasksEntity.currentStation = "";
                        await _executetasksRepository.AddAsync(executetasksEntity);
                        return ResultModel.Success();
                    }
                    else
                    {
                        return ResultModel.Failed("此任务重发失败!");
                    }
                }
            }
            else
            {
                return ResultModel.Failed("此任务不存在或已完成!不可重发!");
            }
        }

    }
}
