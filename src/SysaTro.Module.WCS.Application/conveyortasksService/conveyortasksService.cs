/*
 * Manages the life of conveyor tasks: creating them from upstream requests, sending them to
 * equipment, marking them as exceptions, resending, cancelling, completing them by hand, deleting
 * them and handling completion reports. Every path that ends a live task follows the same pattern.
 * The live row is copied into the conveyor task log with a final state, and an execution history
 * row is added with the start station's equipment number. The live row is then deleted, and a
 * linked request task, if found, is archived and deleted too, all in one unit of work committed
 * only when each step succeeds. facilityTaskId is empty while a task waits, set by
 * conveyorTasksSend and cleared by TaskResend; cancel and manual completion check it. The
 * exceptionFlag value "Exception", set by Exception, gates both of those operations.
 */
using AutoMapper;
using Dapper;
using SysaTro.Lib.Data.Query;
using SysaTro.Lib.Utils.Core.Helpers;
using SysaTro.Module.WCS.Application.conveyortaskslogService;
using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.conveyortasksService.ViewModels;
using SysaTro.Module.WCS.Application.requesttaskslogService;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.stationService;
using SysaTro.Module.WCS.Application.stationService.ViewModels;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.conveyortasks;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.station.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Infrastructure;
using SysaTro.Module.WCS.Infrastructure.Repositories;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.conveyortasksService
{
    /// <summary>
    /// Application service behind IconveyortasksService; it keeps no state of its own beyond the
    /// injected dependencies, so every call works only through repositories, configuration and the
    /// database context.
    /// </summary>
    public class conveyortasksService : IconveyortasksService
    {
        /// <summary>
        /// Builds log, history, request and report objects from the live task; the code overwrites
        /// the mapped timestamps and states right after each map, so those mapped values are not
        /// relied on.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Repository for the live conveyor task table; in this service rows leave it only by
        /// deletion, after their archive copy is written.
        /// </summary>
        private readonly IconveyortasksRepository _repository;
        /// <summary>
        /// Log table receiving the archived copy of each deleted, cancelled or completed task;
        /// Query reads from it when finished tasks are asked for.
        /// </summary>
        private readonly IconveyortaskslogRepository _conveyortaskslogRepository;
        /// <summary>
        /// Request tasks linked to conveyor tasks through refTaskId matching their taskId; new
        /// stacker requests are also inserted here during completion reports.
        /// </summary>
        private readonly IrequesttasksRepository _requesttasksRepository;
        /// <summary>
        /// Archive for request tasks that are removed together with their conveyor task.
        /// </summary>
        private readonly IrequesttaskslogRepository _requesttaskslogRepository;
        /// <summary>
        /// Execution history; in this service every event adds a new row and none is updated, so
        /// the rows form a trail per task.
        /// </summary>
        private readonly IexecutetasksRepository _executetasksRepository;
        /// <summary>
        /// Stations are looked up by stationNo so the history row's facilityNo can be taken from
        /// stationEquipment.
        /// </summary>
        private readonly IstationRepository _stationRepository;
        /// <summary>
        /// Supplies WCSConfig, whose InterfaceConfig list decides which outbound interfaces
        /// reportConveyorTasks calls.
        /// </summary>
        private readonly Lib.Config.Abstractions.IConfigProvider _configProvider;
        /// <summary>
        /// Sends the report and stacker requests to external interfaces; the Successful flag of
        /// each reply decides whether reportConveyorTasks commits.
        /// </summary>
        private readonly toolsService.ItoolsService _toolsService;
        /// <summary>
        /// Creates the units of work for multi-table changes and the raw connections used by the
        /// sequence queries.
        /// </summary>
        private readonly WCSDbContext _dbContext;

        /// <summary>
        /// Dependencies arrive by constructor injection; the execute task repository parameter is
        /// named IexecutetasksRepository and is stored in _executetasksRepository.
        /// </summary>
        public conveyortasksService(IMapper mapper,
            IconveyortasksRepository repository,
            IrequesttasksRepository requesttasksRepository,
            IrequesttaskslogRepository requesttaskslogRepository,
            IconveyortaskslogRepository conveyortaskslogRepository,
            IexecutetasksRepository IexecutetasksRepository,
            Lib.Config.Abstractions.IConfigProvider configProvider,
            toolsService.ItoolsService toolsService,
            IstationRepository stationRepository,
            WCSDbContext dbContext)
        {
            this._mapper = mapper;
            this._repository = repository;
            this._conveyortaskslogRepository = conveyortaskslogRepository;
            this._requesttasksRepository = requesttasksRepository;
            this._requesttaskslogRepository = requesttaskslogRepository;
            this._executetasksRepository = IexecutetasksRepository;
            this._stationRepository = stationRepository;
            this._configProvider = configProvider;
            this._toolsService = toolsService;
            this._dbContext = dbContext;
        }

        /// <summary>
        /// Returns a page of tasks from either the live table or the log, chosen by IsFinished.
        /// </summary>
        public async Task<IResultModel> Query(conveyortasksQueryModel model)
        {
            // Unfinished tasks are still in the live table, because every ending path in this
            // service deletes the live row after archiving it.
            if (!model.IsFinished)
            {


                // Object initializer members are assigned in order, so Rows is awaited before
                // Total reads model.TotalCount; any count the repository writes into the query
                // model during the query is what the caller receives.
                return ResultModel.Success(new QueryResultModel<conveyortasksEntity>
                {
                    Rows = await _repository.Query(model),
                    Total = model.TotalCount
                });
            }
            else
            {
                // The query model is mapped to the log query model, and the count is then read
                // from that mapped copy rather than from the caller's model.
                var logModel = _mapper.Map<conveyortaskslogQueryModel>(model);
                return ResultModel.Success(new QueryResultModel<conveyortaskslogEntity>
                {
                    Rows = await _conveyortaskslogRepository.Query(logModel),
                    Total = logModel.TotalCount
                });
            }
        }

        /// <summary>
        /// Plain insert of the mapped entity with no duplicate check; the taskState "1" path of
        /// responseConveyorTasks is the one that refuses a repeated taskId or containerCode.
        /// </summary>
        public async Task<IResultModel> Add(conveyortasksAddModel model)
        {
            var entity = _mapper.Map<conveyortasksEntity>(model);
            var result = await _repository.AddAsync(entity);

            // ResultModel.Result turns the repository's bool into a success or failure result.
            return ResultModel.Result(result);
        }

        /// <summary>
        /// Removes a live task by database Id, archiving it with state 已删除 first. When refTaskId is
        /// set and a request with that taskId is found, the request is archived and deleted as
        /// well; when the request is missing or refTaskId is empty, only the conveyor task is
        /// archived.
        /// </summary>
        public async Task<IResultModel> Delete(long id)
        {
            try
            {
                var Task = await this._repository.Find(t => t.Id == id, true).FirstAsync();
                // A null lookup result means no live task with this Id and is reported as 无此输送线任务.
                if (Task != null)
                {
                    // refTaskId links to the request task's taskId; a request lookup is made only
                    // when it is set.
                    if (!string.IsNullOrEmpty(Task.refTaskId))
                    {
                        var TaskRequset = await this._requesttasksRepository.Find(t => t.taskId == Task.refTaskId, true).FirstAsync();

                        if (TaskRequset != null)
                        {
                            // The task is mapped to the log add model, its state is set to 已删除
                            // there, and that model is mapped on to the log entity.
                            var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(Task);
                            TasklogAdd.facilityTaskState = FacilityTaskState.已删除;
                            var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                            Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                            // CreatedTime and ModifiedTime are copied from the live row so the log
                            // keeps the task's own times instead of whatever the mapping produced.
                            Tasklog.CreatedTime = Task.CreatedTime;

                            Tasklog.ModifiedTime = Task.ModifiedTime;

                            // The request task is archived with ModifiedTime set to now and its
                            // original CreatedTime kept.
                            var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(TaskRequset);

                            var requesttaskslogEntity = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                            requesttaskslogEntity.ModifiedTime = DateTime.Now;
                            requesttaskslogEntity.CreatedTime = TaskRequset.CreatedTime;

                            // The history row is built from the task, but its CreatedTime is the
                            // time of this event, not of the task.
                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                            executetasksEntity.CreatedTime = DateTime.Now;
                            // facilityNo comes from the start station's stationEquipment; when no
                            // station has stationNo equal to startPoint, facilityNo keeps whatever
                            // the mapping gave it.
                            var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                            {
                                executetasksEntity.facilityNo = StartStation.stationEquipment;
                            }

                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已删除;
                            // A deletion records the end point as the current station, as the
                            // completion paths do; cancellation records the start point instead.
                            executetasksEntity.currentStation = Task.endPoint;

                            // All five writes share this unit of work and each runs only when the
                            // previous returned true; Commit is reached only when every write
                            // succeeded, and on the first false the method returns 任务删除失败 without
                            // committing.
                            using (var uow = _dbContext.NewUnitOfWork())
                            {
                                // The log insert comes first so the live row is deleted only after
                                // its archive copy was written.
                                var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                if (Res)
                                {
                                    Res = await this._repository.DeleteAsync(Task.Id, uow);
                                }

                                if (Res)
                                {
                                    Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                }

                                if (Res)
                                {
                                    Res = await this._requesttaskslogRepository.AddAsync(requesttaskslogEntity, uow);
                                }

                                if (Res)
                                {
                                    Res = await this._requesttasksRepository.DeleteAsync(TaskRequset.Id, uow);
                                }

                                if (Res)
                                {
                                    uow.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务删除失败!");
                                }
                            }
                        }
                        else
                        {
                            // The linked request was not found, so only the conveyor task is
                            // archived and no request writes are made.
                            var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(Task);
                            TasklogAdd.facilityTaskState = FacilityTaskState.已删除;
                            var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                            Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                            Tasklog.CreatedTime = Task.CreatedTime;

                            Tasklog.ModifiedTime = Task.ModifiedTime;

                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                            executetasksEntity.CreatedTime = DateTime.Now;

                            var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                            {
                                executetasksEntity.facilityNo = StartStation.stationEquipment;
                            }

                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已删除;
                            executetasksEntity.currentStation = Task.endPoint;
                            // Three writes in order: log insert, live delete, history insert;
                            // committed together only when all three return true.
                            using (var uow = _dbContext.NewUnitOfWork())
                            {
                                var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                if (Res)
                                {
                                    Res = await this._repository.DeleteAsync(Task.Id, uow);
                                }

                                if (Res)
                                {
                                    Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                }
                                if (Res)
                                {
                                    uow.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("任务删除失败!");
                                }
                            }
                        }
                    }
                    else
                    {
                        // refTaskId is empty: the same archive as the branch above, without any
                        // request lookup.
                        var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(Task);
                        TasklogAdd.facilityTaskState = FacilityTaskState.已删除;
                        var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                        Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                        Tasklog.CreatedTime = Task.CreatedTime;

                        Tasklog.ModifiedTime = Task.ModifiedTime;

                        var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                        executetasksEntity.CreatedTime = DateTime.Now;

                        var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                        {
                            executetasksEntity.facilityNo = StartStation.stationEquipment;
                        }

                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已删除;
                        executetasksEntity.currentStation = Task.endPoint;
                        // Same three-write chain as above, ending in 任务删除失败 when any write fails.
                        using (var uow = _dbContext.NewUnitOfWork())
                        {
                            var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                            if (Res)
                            {
                                Res = await this._repository.DeleteAsync(Task.Id, uow);
                            }

                            if (Res)
                            {
                                Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                            }
                            if (Res)
                            {
                                uow.Commit();
                                return ResultModel.Success();
                            }
                            else
                            {
                                return ResultModel.Failed("任务删除失败!");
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
                // Any exception, whether from a lookup or from a write inside the unit of work,
                // becomes a failed result carrying only ex.Message.
                return ResultModel.Failed("任务删除异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Loads a task by Id and returns it mapped to the update model, or NotExists when the Id
        /// is unknown.
        /// </summary>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id); if (entity == null) return ResultModel.NotExists;

            var model = _mapper.Map<conveyortasksUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        /// <summary>
        /// Marks a live task as an exception by setting exceptionFlag to the literal "Exception",
        /// the exact value responseConveyorTasks compares against before it allows cancellation
        /// (taskState "2") or manual completion ("3"). A second mark is refused. Archived tasks
        /// cannot be marked, since they are no longer in the live table.
        /// </summary>
        public async Task<IResultModel> Exception(conveyortasksUpdateModel model)
        {
            var Task = await _repository.GetAsync(model.Id);

            if (Task != null)
            {
                if (Task.exceptionFlag == "Exception")
                {

                    return ResultModel.Failed("此任务已经被标记为异常!不可重复标记!");
                }
                // Only the flag changes; the task keeps its state and facilityTaskId, which later
                // decide whether cancellation or manual completion applies.
                Task.exceptionFlag = "Exception";
                if (await _repository.UpdateAsync(Task))
                {
                    return ResultModel.Success();
                }
                else
                {
                    return ResultModel.Failed("此任务标记异常失败!");
                }
            }
            else
            {
                return ResultModel.Failed("此任务不存在或已完成!请重新查询!");
            }
        }

        /// <summary>
        /// Loads the entity, copies the update model onto it and saves it; an unknown Id returns
        /// NotExists.
        /// </summary>
        public async Task<IResultModel> Update(conveyortasksUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id); if (entity == null) return ResultModel.NotExists;

            // Map(source, destination) writes into the loaded entity in place, so members the
            // mapping does not cover keep their stored values.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// Upstream entry point dispatching on taskState as a string: "1" creates a task, "2"
        /// cancels one, "3" completes one by hand, anything else fails with 未知的任务状态. Cancellation
        /// and completion both require exceptionFlag "Exception" and differ only in facilityTaskId:
        /// cancel requires it empty, completion requires it set.
        /// </summary>
        public async Task<IResultModel> responseConveyorTasks(responseConveyorTasks model)
        {
            try
            {
                if (model.taskState == "1")
                {
                    // Duplicates are checked against live tasks only, so a taskId or containerCode
                    // that exists only in the log does not block a new task.
                    var taskIDCheck = await this._repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    if (taskIDCheck != null)
                    {
                        return ResultModel.Failed("任务号:" + model.taskId + "的任务已存在!不可重复下发");
                    }
                    // One live task per container: a second task for the same containerCode is
                    // refused even with a different taskId.
                    var containerCodeCheck = await this._repository.Find(t => t.containerCode == model.containerCode, true).FirstAsync();
                    if (containerCodeCheck != null)
                    {
                        return ResultModel.Failed("载具号:" + model.containerCode + "的任务已存在!不可重复下发");
                    }
                    var task = _mapper.Map<conveyortasksEntity>(model);
                    // A new task starts in 已下发 with empty facilityTaskId and remark;
                    // conveyorTasksSend accepts only this state, and the empty facilityTaskId is
                    // what allows taskState "2" to cancel it.
                    task.facilityTaskState = FacilityTaskState.已下发;
                    task.facilityTaskId = "";
                    task.facilityTaskRemark = "";
                    var result = await _repository.AddAsync(task);

                    return ResultModel.Result(result);
                }
                else if (model.taskState == "2")
                {
                    // Cancellation finds the task by its upstream taskId, not by the database Id.
                    var GetTask = await _repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    if (GetTask != null)
                    {
                        // An empty facilityTaskId means conveyorTasksSend has not yet assigned a
                        // facility task id, so the task counts as not started; once it is set,
                        // cancellation is refused with 已经开始执行.
                        if (String.IsNullOrEmpty(GetTask.facilityTaskId))
                        {
                            // The null check keeps Equals from being called on a null flag; a task
                            // never marked through Exception, or reset to "" by TaskResend, falls
                            // through to the 未标记异常 failure.
                            if (GetTask.exceptionFlag != null && GetTask.exceptionFlag.Equals("Exception"))
                            {
                                // Same three-way split as Delete: a found request task, a missing
                                // one, or no refTaskId at all.
                                if (!string.IsNullOrEmpty(GetTask.refTaskId))
                                {
                                    var requsetTask = await this._requesttasksRepository.Find(t => t.taskId == GetTask.refTaskId, true).FirstAsync();
                                    if (requsetTask != null)
                                    {
                                        var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                        // The archive copy gets state 已取消; DeletedTime and the
                                        // original times are set as in Delete.
                                        TasklogAdd.facilityTaskState = FacilityTaskState.已取消;
                                        var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                        Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                        Tasklog.CreatedTime = GetTask.CreatedTime;

                                        Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                        var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(requsetTask);

                                        var requesttaskslogEntity = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                                        requesttaskslogEntity.ModifiedTime = DateTime.Now;
                                        requesttaskslogEntity.CreatedTime = requsetTask.CreatedTime;

                                        var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                        executetasksEntity.CreatedTime = DateTime.Now;
                                        var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                        {
                                            executetasksEntity.facilityNo = StartStation.stationEquipment;
                                        }

                                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已取消;
                                        // A cancelled task is recorded at its start point, since
                                        // cancellation is only allowed before a facility task id
                                        // was assigned.
                                        executetasksEntity.currentStation = GetTask.startPoint;

                                        // Five writes in one unit of work, each only after the
                                        // previous succeeded; commit happens only when all return
                                        // true, otherwise 任务取消失败 is returned.
                                        using (var uow = _dbContext.NewUnitOfWork())
                                        {
                                            var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                            if (Res)
                                            {
                                                Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._requesttaskslogRepository.AddAsync(requesttaskslogEntity, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._requesttasksRepository.DeleteAsync(requsetTask.Id, uow);
                                            }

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
                                        // No request task matched refTaskId, so only the archive,
                                        // the live delete and the history row are written.
                                        var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                        TasklogAdd.facilityTaskState = FacilityTaskState.已取消;
                                        var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                        Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                        Tasklog.CreatedTime = GetTask.CreatedTime;

                                        Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                        var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                        executetasksEntity.CreatedTime = DateTime.Now;

                                        var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                        {
                                            executetasksEntity.facilityNo = StartStation.stationEquipment;
                                        }

                                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已取消;
                                        executetasksEntity.currentStation = GetTask.startPoint;

                                        using (var uow = _dbContext.NewUnitOfWork())
                                        {
                                            var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                            if (Res)
                                            {
                                                Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                            }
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
                                    // No refTaskId: the same three writes as the branch above.
                                    var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                    TasklogAdd.facilityTaskState = FacilityTaskState.已取消;
                                    var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                    Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                    Tasklog.CreatedTime = GetTask.CreatedTime;

                                    Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                    var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                    executetasksEntity.CreatedTime = DateTime.Now;

                                    var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                    {
                                        executetasksEntity.facilityNo = StartStation.stationEquipment;
                                    }

                                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已取消;
                                    executetasksEntity.currentStation = GetTask.startPoint;

                                    using (var uow = _dbContext.NewUnitOfWork())
                                    {
                                        var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                        if (Res)
                                        {
                                            Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                        }

                                        if (Res)
                                        {
                                            Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                        }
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
                                return ResultModel.Failed("任务:" + model.taskId + "未标记异常!不可取消!");
                            }
                        }
                        else
                        {
                            return ResultModel.Failed("任务:" + model.taskId + "已经开始执行!不可取消!");
                        }
                    }
                    else
                    {
                        return ResultModel.Failed("无此任务:" + model.taskId);
                    }
                }
                else if (model.taskState == "3")
                {
                    // Manual completion, the counterpart of cancellation, again found by upstream
                    // taskId.
                    var GetTask = await _repository.Find(t => t.taskId == model.taskId, true).FirstAsync();
                    if (GetTask != null)
                    {
                        // facilityTaskId must be set, meaning the task has been through
                        // conveyorTasksSend; a waiting task gets 未开始执行 instead.
                        if (!String.IsNullOrEmpty(GetTask.facilityTaskId))
                        {
                            if (GetTask.exceptionFlag != null && GetTask.exceptionFlag.Equals("Exception"))
                            {
                                if (!string.IsNullOrEmpty(GetTask.refTaskId))
                                {
                                    var requsetTask = await this._requesttasksRepository.Find(t => t.taskId == GetTask.refTaskId, true).FirstAsync();
                                    if (requsetTask != null)
                                    {
                                        var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                        // Archived with 已完成 rather than 已完成plc, which keeps manual
                                        // completion distinct from a completion reported through
                                        // reportConveyorTasks.
                                        TasklogAdd.facilityTaskState = FacilityTaskState.已完成;
                                        var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                        Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                        Tasklog.CreatedTime = GetTask.CreatedTime;

                                        Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                        var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(requsetTask);

                                        var requesttaskslogEntity = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                                        requesttaskslogEntity.ModifiedTime = DateTime.Now;
                                        requesttaskslogEntity.CreatedTime = requsetTask.CreatedTime;

                                        var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                        executetasksEntity.CreatedTime = DateTime.Now;
                                        var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                        {
                                            executetasksEntity.facilityNo = StartStation.stationEquipment;
                                        }

                                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已完成;
                                        // Completion places the pallet at endPoint in the history
                                        // row.
                                        executetasksEntity.currentStation = GetTask.endPoint;

                                        // Same five-write chain, returning 任务手动完成失败 when any write
                                        // fails.
                                        using (var uow = _dbContext.NewUnitOfWork())
                                        {
                                            var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                            if (Res)
                                            {
                                                Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._requesttaskslogRepository.AddAsync(requesttaskslogEntity, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._requesttasksRepository.DeleteAsync(requsetTask.Id, uow);
                                            }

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
                                        // The linked request was not found: archive, live delete
                                        // and history only.
                                        var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                        TasklogAdd.facilityTaskState = FacilityTaskState.已完成;
                                        var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                        Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                        Tasklog.CreatedTime = GetTask.CreatedTime;

                                        Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                        var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                        executetasksEntity.CreatedTime = DateTime.Now;
                                        var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                        {
                                            executetasksEntity.facilityNo = StartStation.stationEquipment;
                                        }

                                        executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已完成;
                                        executetasksEntity.currentStation = GetTask.endPoint;

                                        using (var uow = _dbContext.NewUnitOfWork())
                                        {
                                            var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                            if (Res)
                                            {
                                                Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                            }

                                            if (Res)
                                            {
                                                Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                            }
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
                                }
                                else
                                {
                                    // No refTaskId: archive, live delete and history only.
                                    var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(GetTask);
                                    TasklogAdd.facilityTaskState = FacilityTaskState.已完成;
                                    var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                                    Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                                    Tasklog.CreatedTime = GetTask.CreatedTime;

                                    Tasklog.ModifiedTime = GetTask.ModifiedTime;

                                    var executetasksEntity = _mapper.Map<executetasksEntity>(GetTask);

                                    executetasksEntity.CreatedTime = DateTime.Now;
                                    var StartStation = await this._stationRepository.Find(t => t.stationNo == GetTask.startPoint, true).FirstAsync(); if (StartStation != null)
                                    {
                                        executetasksEntity.facilityNo = StartStation.stationEquipment;
                                    }

                                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已完成;
                                    executetasksEntity.currentStation = GetTask.endPoint;

                                    using (var uow = _dbContext.NewUnitOfWork())
                                    {
                                        var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                                        if (Res)
                                        {
                                            Res = await this._repository.DeleteAsync(GetTask.Id, uow);
                                        }

                                        if (Res)
                                        {
                                            Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                                        }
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
                            }
                            else
                            {
                                return ResultModel.Failed("任务:" + model.taskId + "未标记为异常!不可手动完成!");
                            }
                        }
                        else
                        {
                            return ResultModel.Failed("任务:" + model.taskId + "未开始执行!不可手动完成!");
                        }
                    }
                    else
                    {
                        return ResultModel.Failed("无此任务:" + model.taskId);
                    }
                }
                else
                {
                    // Any other taskState, null included, ends here.
                    return ResultModel.Failed("未知的任务状态:" + model.taskState);
                }
            }
            catch (Exception ex)
            {

                // The full exception text, stack trace included, goes into the failure message.
                return ResultModel.Failed("输送线任务下发异常：" + ex?.ToString());
            }
        }

        /// <summary>
        /// Moves a waiting task (state 已下发) to 已下发plc, stores model.taskId as its facilityTaskId,
        /// optionally replaces its start and end points, and adds a history row. A caller may pass
        /// its own unit of work; the method then only writes through it and leaves commit, rollback
        /// and disposal to that caller.
        /// </summary>
        public async Task<IResultModel> conveyorTasksSend(SysaTro.Module.WCS.Domain.Wcs.Models.taskSendPLC model, Lib.Data.Abstractions.IUnitOfWork uow = null, string StartStionNew = null, string EndStationNew = null)
        {
            // result gathers the outcome of both writes and drives commit and rollback; Msg is
            // filled only for the two precondition failures.
            bool result = true; string Msg = string.Empty;
            // hasTran is true when the caller supplied uow and is cleared only when the method
            // creates its own, so ownership of the unit of work follows this flag.
            bool hasTran = true;

            if (uow == null)
            {
                uow = _dbContext.NewUnitOfWork();
                hasTran = false;
            }

            try
            {
                try
                {
                    // Looked up by database Id, unlike responseConveyorTasks, which uses the
                    // upstream taskId.
                    var Task = await this._repository.Find(t => t.Id == model.id, true).FirstAsync();
                    if (Task != null)
                    {
                        // Only a task still in 已下发 can be sent; a second send fails with the
                        // current state in the message, because the first one moved the task to
                        // 已下发plc.
                        if (Task.facilityTaskState == SysaTro.Module.WCS.Domain.EnumCommon.FacilityTaskState.已下发)
                        {

                            // A null argument leaves the stored point unchanged; an empty string
                            // is not null and would overwrite it.
                            if (StartStionNew != null)
                            {
                                Task.startPoint = StartStionNew;
                            }

                            if (EndStationNew != null)
                            {
                                Task.endPoint = EndStationNew;
                            }

                            // Setting facilityTaskId is what makes responseConveyorTasks treat the
                            // task as started: cancellation is then refused and manual completion
                            // becomes possible.
                            Task.facilityTaskId = model.taskId;
                            Task.facilityTaskState = SysaTro.Module.WCS.Domain.EnumCommon.FacilityTaskState.已下发plc;
                            Task.ModifiedTime = DateTime.Now;

                            // The update goes through uow, so with a caller-owned unit of work
                            // nothing is final until the caller commits.
                            result = await _repository.UpdateAsync(Task, uow);

                            var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                            // The station lookup runs after the point override, so facilityNo
                            // comes from the new start station when StartStionNew is given.
                            var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                            {
                                executetasksEntity.facilityNo = StartStation.stationEquipment;
                            }

                            executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已下发plc;
                            executetasksEntity.currentStation = Task.startPoint;
                            executetasksEntity.CreatedTime = DateTime.Now;

                            // The history insert runs even when the update returned false, and &=
                            // keeps the combined result false in that case; for example, an update
                            // of false and an insert of true give false, so a self-owned unit of
                            // work is rolled back.
                            result &= await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                        }
                        else
                        {
                            result = false;
                            Msg = "此输送线任务状态不对,任务状态:" + Task.facilityTaskState;
                        }
                    }
                    else
                    {
                        result = false;
                        Msg = "无此输送线任务:" + model.id.ToString();
                    }

                    // Commit happens only when this method owns the unit of work and both writes
                    // succeeded.
                    if (!hasTran)
                    {
                        if (result)
                            uow.Commit();
                    }

                    if (result)
                        return ResultModel.Success();

                    return ResultModel.Failed(Msg);
                }
                catch (Exception ex)
                {
                    // Setting result to false before returning makes the finally block roll back a
                    // self-owned unit of work.
                    result = false;

                    return ResultModel.Failed("输送线任务下发异常：" + ex?.ToString());
                }
            }
            finally
            {
                // The finally block runs on every return path: a self-owned unit of work is rolled
                // back on failure and always disposed, while a caller-owned one is left untouched.
                if (!hasTran && !result)
                {
                    uow.Rollback();
                }
                if (!hasTran) uow.Dispose();
            }
        }

        /// <summary>
        /// Handles a completion report for a container. It finds the newest matching 来料请求 task in
        /// 已下发plc and archives it as 已完成plc together with its request task. It then reports the
        /// task to the configured 输送线任务上报 interface and, when isRequestWH is set, creates and sends
        /// a stacker inbound request. When no matching task is live, the stacker request can still
        /// be raised from the archived log.
        /// </summary>
        public async Task<IResultModel> reportConveyorTasks(reportConveyorTaskServer model)
        {
            try
            {
                conveyortasksEntity Task = null;

                // Configuration is fetched at the start of each call, before any interface
                // lookups.
                var config = _configProvider.Get<WCSConfig>();


                InterfaceConfiguration InterfaceConfigListRequestWH = null;

                // The stacker request interface is resolved only when isRequestWH is set, and a
                // missing configuration fails the whole report before any data is touched.
                if (model.isRequestWH)
                {
                    // An enabled entry with AreaId 0 takes precedence over one for model.areaId;
                    // the area-specific entry is used only when no AreaId 0 entry exists. For
                    // example, with enabled entries for AreaId 0 and 2 and an areaId of 2, the
                    // AreaId 0 entry is chosen. List.Find returns the first match or null.
                    var InterfaceConfigListRequestWH_All = config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机入库申请" && it.AreaId == 0);

                    if (InterfaceConfigListRequestWH_All == null)
                    {
                        var InterfaceConfigListRequestWH_this = config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机入库申请" && it.AreaId == model.areaId);
                        if (InterfaceConfigListRequestWH_this != null)
                        {
                            InterfaceConfigListRequestWH = InterfaceConfigListRequestWH_this;
                        }
                        else
                        {
                            return ResultModel.Failed("未配置堆垛机入库申请接口");
                        }
                    }
                    else
                    {
                        InterfaceConfigListRequestWH = InterfaceConfigListRequestWH_All;
                    }


                }

                InterfaceConfiguration InterfaceConfigListreportTask = null;

                // Same precedence for the report interface, which is required on every call
                // whether or not isRequestWH is set.
                var InterfaceConfigListreportTask_All = config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "输送线任务上报" && it.AreaId == 0);
                if (InterfaceConfigListreportTask_All == null)
                {
                    var InterfaceConfigListreportTask_this = config.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "输送线任务上报" && it.AreaId == model.areaId);

                    if (InterfaceConfigListreportTask_this != null)
                    {
                        InterfaceConfigListreportTask = InterfaceConfigListreportTask_this;
                    }
                    else
                    {
                        return ResultModel.Failed("未配置输送线任务上报接口");
                    }
                }
                else
                {
                    InterfaceConfigListreportTask = InterfaceConfigListreportTask_All;
                }


                // Candidates are this container's 来料请求 tasks in 已下发plc, newest first by
                // CreatedTime; the optional taskId and station filters then narrow the list in
                // memory, keeping that order.
                var TaskList = await this._repository.Find(t => t.containerCode == model.containerCode && t.taskType == TaskType.来料请求 && t.facilityTaskState == FacilityTaskState.已下发plc, true).OrderByDescending(t => t.CreatedTime).ToListAsync();
                if (!string.IsNullOrEmpty(model.taskId))
                {
                    // model.taskId is matched against facilityTaskId, the id stored by
                    // conveyorTasksSend, not against the upstream taskId.
                    TaskList = TaskList.Where(t => t.facilityTaskId == model.taskId).ToList();
                }
                if (!string.IsNullOrEmpty(model.station))
                {
                    // station is compared with endPoint, so a report only matches tasks bound for
                    // that station.
                    TaskList = TaskList.Where(t => t.endPoint == model.station).ToList();
                }
                if (TaskList.Count > 0)
                {
                    // After filtering, the first element is the newest remaining task; any older
                    // matches stay in the live table.
                    Task = TaskList.FirstOrDefault();
                }

                if (Task != null)
                {
                    requesttasksEntity requsetTask = null;
                    // The state change only reaches the mapped copies below; the live row itself
                    // is deleted, not updated.
                    Task.facilityTaskState = FacilityTaskState.已完成plc;

                    if (!string.IsNullOrEmpty(Task.refTaskId))
                    {
                        // When refTaskId is set but no request is found, requsetTask stays null
                        // and the request steps are skipped.
                        requsetTask = await this._requesttasksRepository.Find(t => t.taskId == Task.refTaskId, true).FirstAsync();

                    }

                    var TasklogAdd = _mapper.Map<conveyortaskslogAddModel>(Task);
                    TasklogAdd.facilityTaskState = FacilityTaskState.已完成plc;
                    var Tasklog = _mapper.Map<conveyortaskslogEntity>(TasklogAdd);
                    Tasklog.DeletedTime = DateTime.Now;//记录状态改为删除状态
                    Tasklog.CreatedTime = Task.CreatedTime;

                    Tasklog.ModifiedTime = Task.ModifiedTime;

                    var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                    executetasksEntity.CreatedTime = DateTime.Now;

                    var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                    {
                        executetasksEntity.facilityNo = StartStation.stationEquipment;
                    }

                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.已完成plc;
                    // The history row shows the pallet at endPoint with state 已完成plc.
                    executetasksEntity.currentStation = Task.endPoint;

                    // The archive, the live delete, the history row and the request archive and
                    // delete all go through this unit of work, followed by the outbound calls;
                    // Commit is reached only on the success paths of those calls, so a failed
                    // write or a failed call returns without committing.
                    using (var uow = _dbContext.NewUnitOfWork())
                    {
                        var Res = await this._conveyortaskslogRepository.AddAsync(Tasklog, uow);

                        if (Res)
                        {
                            Res = await this._repository.DeleteAsync(Task.Id, uow);
                        }

                        if (Res)
                        {
                            Res = await this._executetasksRepository.AddAsync(executetasksEntity, uow);
                        }

                        // The request steps run only when a linked request was found, and each
                        // still depends on Res from the previous write.
                        if (requsetTask != null)
                        {
                            var requesttaskslogAddModel = _mapper.Map<requesttaskslogAddModel>(requsetTask);


                            var requesttaskslogEntity = _mapper.Map<requesttaskslogEntity>(requesttaskslogAddModel);
                            requesttaskslogEntity.ModifiedTime = DateTime.Now;
                            requesttaskslogEntity.CreatedTime = requsetTask.CreatedTime;

                            if (Res)
                            {
                                Res = await this._requesttaskslogRepository.AddAsync(requesttaskslogEntity, uow);
                            }

                            if (Res)
                            {
                                Res = await this._requesttasksRepository.DeleteAsync(requsetTask.Id, uow);
                            }
                        }

                        if (Res)
                        {
                            // The report payload gets a new taskId: OrderPrefix.Station as an
                            // integer, turned into text, followed by IdHelper.NextId(); a prefix
                            // of 2 and a next id of 900 would give "2900".
                            var Inreport = _mapper.Map<reportConveyorTask>(Task);
                            Inreport.taskId = OrderPrefix.Station.ToInt().ToString() + IdHelper.NextId().ToString();

                            // The external report is sent while the unit of work is still open,
                            // and its Successful flag decides whether the archive is committed.
                            var predelivere = await this._toolsService.RequestApi(Inreport, InterfaceConfigListreportTask, model.areaId, Inreport.reqSource, Inreport.taskId);

                            if (predelivere.Successful)
                            {
                                // Without isRequestWH, a successful report commits at once and
                                // returns the report's result.
                                if (model.isRequestWH)
                                {
                                    // The new stacker request is built from the completed task and
                                    // gets its own id, prefixed with OrderPrefix.StackerCrane in
                                    // the same way.
                                    var AddWare = _mapper.Map<requestStackerTasks>(Task);

                                    AddWare.taskId = OrderPrefix.StackerCrane.ToInt().ToString() + IdHelper.NextId().ToString();

                                    var reqAddWare = _mapper.Map<requesttasksEntity>(AddWare);

                                    // The container type is carried over from the linked request;
                                    // without one, the new request is given 空棧板.
                                    if (requsetTask != null)
                                    {
                                        reqAddWare.containerType = requsetTask.containerType;
                                    }
                                    else
                                    {
                                        reqAddWare.containerType = ContainerType.空棧板;
                                    }
                                    reqAddWare.areaId = model.areaId;
                                    reqAddWare.code = Result.Success;


                                    // The new request row is inserted in the same unit of work
                                    // before the stacker interface is called.
                                    if (Res)
                                    {
                                        Res = await this._requesttasksRepository.AddAsync(reqAddWare, uow);
                                    }

                                    if (Res)
                                    {
                                        // Only a successful stacker call commits; its reply is
                                        // returned either way, so a failed call returns the
                                        // external reply with nothing committed, the archive
                                        // included.
                                        var executeSend = await this._toolsService.RequestApi(AddWare, InterfaceConfigListRequestWH, model.areaId, AddWare.reqSource, AddWare.taskId);

                                        if (executeSend.Successful)
                                        {
                                            uow.Commit();
                                            return executeSend;
                                        }
                                        else
                                        {
                                            return executeSend;
                                        }
                                    }
                                    else
                                    {
                                        return ResultModel.Failed("堆垛机入库申请失败!");
                                    }
                                }
                                else
                                {
                                    uow.Commit();
                                    return predelivere;
                                }
                            }
                            else
                            {
                                return predelivere;
                            }
                        }
                        else
                        {
                            // Reached when one of the archive writes returned false.
                            return ResultModel.Failed("输送线任务上报失败");
                        }
                    }

                }
                else
                {
                    // No live task matched; without isRequestWH this counts as success with
                    // nothing done.
                    if (model.isRequestWH)
                    {
                        // An existing 出栈请求 for the same container and station means nothing
                        // further is needed, and success is returned.
                        var OutRequest = await this._requesttasksRepository.Find(t => t.taskType == TaskRequestType.出栈请求 && t.containerCode == model.containerCode && t.station == model.station, true).FirstAsync();


                        if (OutRequest == null)
                        {
                            // Otherwise the log is searched for an archived 来料请求 task with this
                            // facilityTaskId, container and end station, so the stacker request
                            // can be raised for a task that was already archived.
                            var tasksOutList = await this._conveyortaskslogRepository.Find(t => t.facilityTaskId == model.taskId && t.containerCode == model.containerCode && t.taskType == TaskType.来料请求 && t.endPoint == model.station, true).ToListAsync();


                            if (tasksOutList != null && tasksOutList.Count > 0)
                            {


                                // The newest archived match by CreatedTime is used; the list is
                                // known to be non-empty here.
                                var tasksOut = tasksOutList.OrderByDescending(t => t.CreatedTime).ToList()[0];
                                var AddWare = _mapper.Map<requestStackerTasks>(tasksOut);

                                AddWare.taskId = OrderPrefix.StackerCrane.ToInt().ToString() + IdHelper.NextId().ToString();
                                var reqAddWare = _mapper.Map<requesttasksEntity>(AddWare);

                                // On this path the container type is always 空棧板, since no request
                                // task is consulted.
                                reqAddWare.containerType = ContainerType.空棧板;
                                reqAddWare.code = Result.Success;
                                reqAddWare.areaId = model.areaId;


                                // A single write, the request insert, followed by the stacker
                                // call; commit happens only when that call succeeds.
                                using (var uow = _dbContext.NewUnitOfWork())
                                {
                                    var Res = await this._requesttasksRepository.AddAsync(reqAddWare, uow);
                                    if (Res)
                                    {
                                        var executeSend = await this._toolsService.RequestApi(AddWare, InterfaceConfigListRequestWH, model.areaId, AddWare.reqSource, AddWare.taskId);

                                        if (executeSend.Successful)
                                        {
                                            uow.Commit();
                                            return executeSend;
                                        }
                                        else
                                        {
                                            return executeSend;
                                        }
                                    }
                                    else
                                    {
                                        return ResultModel.Failed("堆垛机入库申请失败!");
                                    }
                                }
                            }
                            else
                            {
                                // Neither a live nor an archived task matched, so the stacker
                                // request is refused.
                                return ResultModel.Failed("无法找到此托盘:" + model.containerCode + "的输送线任务!无法进行入库申请!");
                            }
                        }
                        else
                        {
                            return ResultModel.Success();
                        }
                    }
                    else
                    {
                        return ResultModel.Success();
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception in the report path becomes a failure carrying the full exception
                // text.
                return ResultModel.Failed("输送线任务上报异常：" + ex?.ToString());
            }
        }

        /// <summary>
        /// Gets the next conveyor task number from the database function getSequenceNoConveyor,
        /// called with 'ConveyorTaskID' and 4, and returns the value from the first row.
        /// </summary>
        public async Task<IResultModel<string>> getConveyorTaskId()
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                // Dapper's Query call here is synchronous, so it is wrapped in Task.Run; Task
                // names the System.Threading.Tasks type because this method has no local called
                // Task, unlike the methods above.
                return await Task.Run(() =>
                {



                    using (var conn = _dbContext.NewConnection())
                    {
                        // Dapper maps the column alias WorkOrder onto WorkOrder.workOrder,
                        // matching names without regard to case.
                        var sql = "select  getSequenceNoConveyor('ConveyorTaskID',4) as WorkOrder";

                        var sendTask = conn.Query<WorkOrder>(sql).AsList();

                        // An empty result gives the 获取输送线任务号失败 failure instead of an index error.
                        if (sendTask != null && sendTask.Count > 0)
                        {
                            return resultModel.Success(sendTask[0].workOrder);
                        }

                        return resultModel.Failed("获取输送线任务号失败!");
                    }
                });
            }
            catch (Exception ex)
            {

                // Exceptions thrown inside Task.Run surface at the await and end up here with
                // their message.
                return resultModel.Failed("调用接口异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Same as getConveyorTaskId, but reads the next value of the SQL Server sequence
        /// [dbo].[getSequenceNoConveyor] with NEXT VALUE FOR.
        /// </summary>
        public async Task<IResultModel<string>> getConveyorTaskIdSqlServer()
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                return await Task.Run(() =>
                {

                    using (var conn = _dbContext.NewConnection())
                    {
                        // Each call consumes a sequence value whether or not the caller ends up
                        // using it.
                        var sql = "SELECT NEXT VALUE FOR [dbo].[getSequenceNoConveyor] as WorkOrder";
                        var sendTask = conn.Query<WorkOrder>(sql).AsList();

                        if (sendTask != null && sendTask.Count > 0)
                        {
                            return resultModel.Success(sendTask[0].workOrder);
                        }

                        return resultModel.Failed("获取输送线任务号失败!");
                    }
                });
            }
            catch (Exception ex)
            {

                return resultModel.Failed("调用接口异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Puts a live task back into 已下发 so that conveyorTasksSend will accept it again:
        /// facilityTaskId, remark and exceptionFlag are cleared, then a 任务重发 history row is added.
        /// </summary>
        public async Task<IResultModel> TaskResend(conveyortasksUpdateModel model)
        {
            var Task = await _repository.GetAsync(model.Id);

            if (Task != null)
            {
                // A task still in 已下发 has not been sent, so a resend is refused; any other live
                // state, such as 已下发plc, is reset.
                if (Task.facilityTaskState == FacilityTaskState.已下发)
                {

                    return ResultModel.Failed("此任务还未下发!不可重发!");
                }
                Task.facilityTaskState = FacilityTaskState.已下发;
                // An empty facilityTaskId returns the task to the not-started condition that
                // responseConveyorTasks checks.
                Task.facilityTaskId = "";
                Task.facilityTaskRemark = "";
                // With exceptionFlag cleared, the task must be marked again through Exception
                // before it can be cancelled or completed by hand.
                Task.exceptionFlag = "";
                if (await _repository.UpdateAsync(Task))
                {
                    var executetasksEntity = _mapper.Map<executetasksEntity>(Task);

                    var StartStation = await this._stationRepository.Find(t => t.stationNo == Task.startPoint, true).FirstAsync(); if (StartStation != null)
                    {
                        executetasksEntity.facilityNo = StartStation.stationEquipment;
                    }

                    executetasksEntity.facilityTaskState = FacilityTaskExcuteState.任务重发;
                    // The history row for a resend records no current station.
                    executetasksEntity.currentStation = "";
                    executetasksEntity.CreatedTime = DateTime.Now;

                    // The history insert runs outside any unit of work after the update, and its
                    // bool result is not checked; success is returned once the update has
                    // succeeded.
                    await this._executetasksRepository.AddAsync(executetasksEntity);
                    return ResultModel.Success();
                }
                else
                {
                    return ResultModel.Failed("此任务重发失败!");
                }
            }
            else
            {
                // Unknown Ids end here, including tasks already archived and deleted from the live
                // table.
                return ResultModel.Failed("此任务不存在或已完成!不可重发!");
            }
        }
    }
}
