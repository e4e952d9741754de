/*
 * Manages request tasks: listing them or their archived log entries, plain create, read and
 * update, deletion that archives a request into the log table, and requestTask, which records a
 * new conveyor, stacker-inbound or automation-device request and forwards it to an external
 * interface. Each outgoing request looks up its interface entry by name in WCSConfig and prefers
 * an entry with AreaId 0 over one for the request's area. Where a local write must match a remote
 * outcome or a second write, the steps share a unit of work from WCSDbContext. That unit is
 * committed only after every step reports success. Failures come back as IResultModel values
 * instead of being thrown to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SysaTro.Lib.Data.Query;
using SysaTro.Lib.Utils.Core.Helpers;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Application.stackertasksService.ViewModels;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain.conveyortasks;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttasks.Models;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;
using SysaTro.Module.WCS.Domain.stackertasks;
using SysaTro.Module.WCS.Infrastructure;
using SysaTro.Module.WCS.Infrastructure.Repositories;
using SysaTro.Lib.Config.Abstractions;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Utils.Core;
using SysaTro.Module.WCS.Application.toolsService;
using Microsoft.Extensions.Logging;

namespace SysaTro.Module.WCS.Application.requesttasksService
{
    /// <summary>
    /// Service behind IrequesttasksService: it reads and writes requesttasksEntity rows through
    /// _repository and archives them through _requesttaskslogRepository.
    /// </summary>
    public class requesttasksService : IrequesttasksService
    {
        private readonly IMapper _mapper;
        private readonly IrequesttasksRepository _repository;
        private readonly IrequesttaskslogRepository _requesttaskslogRepository;
        private readonly IConfigProvider _configProvider;
        /// <summary>
        /// Sends a mapped request payload to a configured interface and returns its outcome;
        /// requestTask keeps its stored row only when that outcome is successful.
        /// </summary>
        private readonly ItoolsService _toolsService;
        private readonly IconveyortasksRepository _conveyortasksRepository;
        private readonly IstackertasksRepository _stackertasksRepository;

        private readonly ILogger _logger;
        /// <summary>
        /// Used only to open units of work, so that writes in Delete and requestTask are committed
        /// together or not at all.
        /// </summary>
        private readonly WCSDbContext _dbContext;

        public requesttasksService(IMapper mapper, IrequesttasksRepository repository, IConfigProvider configProvider, IrequesttaskslogRepository requesttaskslogRepository, ILogger<requesttasksService> logger, ItoolsService toolsService, IconveyortasksRepository conveyortasksRepository, IstackertasksRepository stackertasksRepository, WCSDbContext dbContext)
        {
            this._mapper = mapper;
            this._repository = repository;
            this._configProvider = configProvider;
            this._requesttaskslogRepository = requesttaskslogRepository;
            this._conveyortasksRepository = conveyortasksRepository;
            this._stackertasksRepository = stackertasksRepository;
            this._toolsService = toolsService;
            this._logger = logger;
            this._dbContext = dbContext;
        }
        /// <summary>
        /// The same query model serves both live and finished requests; IsFinished picks the table.
        /// </summary>
        public async Task<IResultModel> Query(requesttasksQueryModel model)
        {
            // Unfinished requests come from the live request table. Finished ones come from the
            // log table, because Delete moves a request there.
            if (!model.IsFinished)
            {
                // Rows is assigned before Total in the initializer, so model.TotalCount is read
                // only after the repository query has been awaited.
                var result = new QueryResultModel<requesttasksEntity>()
                {
                    Rows = await this._repository.Query(model),
                    Total = model.TotalCount
                };
                return ResultModel.Success(result);
            }
            else
            {
                #region 任务日志查询
                // The filters are mapped onto the log's query model so the log repository can use
                // them; the total is then read from logModel, not model.
                var logModel = this._mapper.Map<requesttaskslogQueryModel>(model);
                var logResult = new QueryResultModel<requesttaskslogEntity>()
                {
                    Rows = await this._requesttaskslogRepository.Query(logModel),
                    Total = logModel.TotalCount
                };
                return ResultModel.Success(logResult);
                #endregion
            }
        }

        public async Task<IResultModel> Add(requesttasksAddModel model)
        {
            // There is no duplicate or field check here: the mapped entity is inserted as it is,
            // and the repository's boolean becomes a success or failure result.
            var entity = _mapper.Map<requesttasksEntity>(model);
            bool result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Delete(long id)
        {
            try
            {
                #region 查询对应的请求任务是否可以删除
                // Tracked read of the request by primary key; the null check below handles an id
                // that matches no row.
                requesttasksEntity Request = await _repository.Find(t => t.Id == id, true).FirstAsync();
                if (Request != null)
                {
                    // A request can be removed only while no conveyor task and no stacker task
                    // points to its taskId through refTaskId. Either one means the task has
                    // already been issued.
                    conveyortasksEntity ConveyorTask = await _conveyortasksRepository.Find(t => t.refTaskId == Request.taskId, true).FirstAsync();
                    if (ConveyorTask != null)
                    {
                        return ResultModel.Failed("此请求对应的输送线任务已下发,不可删除!");
                    }
                    stackertasksEntity StackertTask = await _stackertasksRepository.Find(t => t.refTaskId == Request.taskId, true).FirstAsync();
                    if (StackertTask != null)
                    {
                        return ResultModel.Failed("此请求对应的堆垛机任务已下发,不可删除!");
                    }
                #endregion
                    // The log row is mapped in two steps, entity to add model to log entity.
                    // ModifiedTime records when it was archived, and CreatedTime is copied from
                    // the request so its original creation time is kept.
                    requesttaskslogAddModel logAddModel = _mapper.Map<requesttaskslogAddModel>(Request);
                    requesttaskslogEntity logEntity = _mapper.Map<requesttaskslogEntity>(logAddModel);
                    logEntity.ModifiedTime = DateTime.Now;
                    logEntity.CreatedTime = Request.CreatedTime;
                    using (IUnitOfWork uow = _dbContext.NewUnitOfWork())
                    {
                        // The log insert and the delete share one unit of work. && short-circuits,
                        // so a failed insert skips the delete, and Commit is reached only when
                        // both return true.
                        var Res = await _requesttaskslogRepository.AddAsync(logEntity, uow) && await _repository.DeleteAsync(Request.Id, uow);
                        if (Res)
                        {
                            uow.Commit();
                            return ResultModel.Success();
                        }
                        else
                        { return ResultModel.Failed("任务请求删除失败!"); }
                    }
                }
                else
                {
                    return ResultModel.Failed($"无此请求任务:{id}");
                }
            }
            catch (Exception x)
            {
                // Any exception, including one from the lookups, becomes a failure result that
                // carries only the exception message.
                return ResultModel.Failed("任务请求删除异常:" + x.Message);
            }
        }

        public async Task<IResultModel> Edit(long id)
        {
            // Returns the update model for editing, or NotExists when no row has the id.
            var entity = await _repository.GetAsync(id);

            if (entity == null)
                return ResultModel.NotExists;

            var model = _mapper.Map<requesttasksUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        /// <summary>
        /// The row must already exist; a missing id returns NotExists without writing anything.
        /// </summary>
        public async Task<IResultModel> Update(requesttasksUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);

            if (entity == null)
                return ResultModel.NotExists;

            // Copies the update model onto the loaded entity instead of building a new one, so
            // properties the mapping does not set keep their stored values.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        /// <summary>
        /// Dispatches on taskType. Each branch resolves its interface entry by a fixed name, may
        /// skip duplicates, stores a request row and calls the external interface.
        /// </summary>
        public async Task<IResultModel> requestTask(taskRequestModel model)
        {
            // The configuration is read at the start of every call, so changes to the interface
            // list apply to the next request.
            WCSConfig _wCSConfig = _configProvider.Get<WCSConfig>();
            try
            {
                if (model.taskType == TaskRequestType.conveyors)
                {
                    InterfaceConfiguration requestConveyorsUrl = null;
                    // An enabled entry with AreaId 0 covers all areas and wins. An entry for
                    // model.areaId is searched only when none exists, and with neither the call
                    // fails before anything is stored.
                    InterfaceConfiguration InterfaceConfig1 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "输送线任务申请" && it.AreaId == 0);
                    if (InterfaceConfig1 == null)
                    {
                        InterfaceConfiguration InterfaceConfig2 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "输送线任务申请" && it.AreaId == model.areaId);
                        if (InterfaceConfig2 == null) return ResultModel.Failed("未配置输送线任务申请接口地址!");
                        else requestConveyorsUrl = InterfaceConfig2;
                    }
                    else
                    {
                        requestConveyorsUrl = InterfaceConfig1;
                    }
                    // With AllCheck, any stored request of the same type for the same container
                    // counts as a duplicate, and the call returns success without making a new
                    // request.
                    if (model.agreement == ContainerCheck.AllCheck)
                    {
                        var isRequest = await this._repository.Find(t => t.taskType == model.taskType && t.containerCode == model.containerCode, true).FirstAsync();
                        if (isRequest != null) return ResultModel.Success();
                    }
                    // CheckStationOnly also requires the same station for a match. With any other
                    // agreement value, every request is stored and sent.
                    if (model.agreement == ContainerCheck.CheckStationOnly)
                    {
                        var isRequest = await this._repository.Find(t => t.taskType == model.taskType && t.containerCode == model.containerCode && t.station == model.station, true).FirstAsync();
                        if (isRequest != null) return ResultModel.Success();
                    }

                    requestConveyorTasks requestModel= _mapper.Map<requestConveyorTasks>(model);
                    // The taskId is the prefix enum's integer as decimal text, followed directly
                    // by the digits of IdHelper.NextId() with no separator. The stored row gets
                    // the same id, which later tasks reference through refTaskId.
                    requestModel.taskId = ((int)OrderPrefix.输送线).ToString() + IdHelper.NextId().ToString();
                    var repositoryModel = _mapper.Map<requesttasksEntity>(model);
                    repositoryModel.taskId = requestModel.taskId;
                    repositoryModel.code = Result.Fail;//请求申请时任务要求执行结果默认失败
                    using (var uow = _dbContext.NewUnitOfWork())
                    {
                        // The row is inserted first, inside the unit of work; if the insert
                        // reports failure, nothing is sent.
                        var Res = await this._repository.AddAsync(repositoryModel, uow);
                        if (!Res) return ResultModel.Failed("输送线任务申请失败!");
                        IResultModel result = await _toolsService.RequestApi(requestModel, requestConveyorsUrl, model.areaId, requestModel.reqSource, requestModel.taskId);
                        // Commit happens only after the remote call succeeds, so a rejected
                        // request leaves no row. The remote result is returned either way.
                        if (result.Successful) uow.Commit();
                        return result;
                    }
                }
                else if (model.taskType == TaskRequestType.stackerin)
                {
                    InterfaceConfiguration setStackerUrl = null;
                    InterfaceConfiguration InterfaceConfig1 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机入库申请" && it.AreaId == 0);
                    if (InterfaceConfig1 == null)
                    {
                        InterfaceConfiguration InterfaceConfig2 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机入库申请" && it.AreaId == model.areaId);
                        if (InterfaceConfig2 == null) return ResultModel.Failed("未配置堆垛机入库申请接口地址!");
                        else setStackerUrl = InterfaceConfig2;
                    }
                    else
                    {
                        setStackerUrl = InterfaceConfig1;
                    }
                    // Same duplicate rules as the conveyor branch, applied to stacker inbound
                    // requests.
                    if (model.agreement ==ContainerCheck.AllCheck)
                    {
                        var isRequest = await this._repository.Find(t => t.taskType == model.taskType && t.containerCode == model.containerCode, true).FirstAsync();
                        if (isRequest != null) return ResultModel.Success();
                    }
                    if (model.agreement ==ContainerCheck.CheckStationOnly)
                    {
                        var isRequest = await this._repository.Find(t => t.taskType == model.taskType && t.containerCode == model.containerCode && t.station == model.station, true).FirstAsync();
                        if (isRequest != null) return ResultModel.Success();
                    }
                    var requestModel = _mapper.Map<requestStackerTasks>(model);
                    // Same id scheme as the conveyor branch, using the stacker inbound prefix; the
                    // payload and the stored row share the id.
                    requestModel.taskId = ((int)OrderPrefix.堆垛机入库).ToString() + IdHelper.NextId().ToString();
                    var repositoryModel = _mapper.Map<requesttasksEntity>(model);
                    repositoryModel.taskId = requestModel.taskId;
                    repositoryModel.code = Result.Fail;//请求申请时任务要求执行结果默认失败
                    using (var uow = _dbContext.NewUnitOfWork())
                    {
                        var Res = await this._repository.AddAsync(repositoryModel, uow);
                        if (!Res) return ResultModel.Failed("堆垛机入库申请失败!");
                        IResultModel result = await _toolsService.RequestApi(requestModel, setStackerUrl, model.areaId, requestModel.reqSource, requestModel.taskId);
                        // As in the conveyor branch, the row survives only if the inbound
                        // interface reports success.
                        if (result.Successful) uow.Commit();
                        return result;
                    }
                }
                else if (model.taskType == TaskRequestType.autoDev)
                {
                    InterfaceConfiguration autoDevRequestUrl = null;
                    InterfaceConfiguration InterfaceConfig1 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "自动化设备任务申请" && it.AreaId == 0);
                    if (InterfaceConfig1 == null)
                    {
                        InterfaceConfiguration InterfaceConfig2 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "自动化设备任务申请" && it.AreaId == model.areaId);
                        if (InterfaceConfig2 == null) return ResultModel.Failed("未配置自动化设备任务申请接口地址!");
                        else autoDevRequestUrl = InterfaceConfig2;
                    }
                    else
                    {
                        autoDevRequestUrl = InterfaceConfig1;
                    }
                    // Automation-device requests ignore agreement and containerCode. Any stored
                    // request of this type at the same station makes the call succeed without
                    // sending a new one.
                    var isRequest = await this._repository.Find(t => t.taskType == model.taskType && t.station == model.station, true).FirstAsync();
                    if (isRequest != null)
                    {
                        return ResultModel.Success();
                    }
                    else
                    {
                        requestSplitContainer requestModel = _mapper.Map<requestSplitContainer>(model);
                        // Device request ids use the container-splitting prefix, with the same
                        // concatenation as the other branches.
                        requestModel.taskId = ((int)OrderPrefix.拆盘机拆盘).ToString() + IdHelper.NextId().ToString();
                        var repositoryModel = _mapper.Map<requesttasksEntity>(model);
                        repositoryModel.taskId = requestModel.taskId;
                        repositoryModel.code = Result.Fail;//请求申请时任务要求执行结果默认失败
                        using (var uow = _dbContext.NewUnitOfWork())
                        {
                            var Res = await this._repository.AddAsync(repositoryModel, uow);
                            if (!Res) return ResultModel.Failed("自动化设备任务申请失败!");
                            IResultModel result = await _toolsService.RequestApi(requestModel, autoDevRequestUrl, model.areaId, requestModel.reqSource, requestModel.taskId);
                            // The stored device request is kept only if the remote call succeeds.
                            if (result.Successful) uow.Commit();
                            return result;
                        }
                    }
                }
                else if (model.taskType == TaskRequestType.stut)
                {
                    // stut requests are acknowledged with no config lookup, no storage and no
                    // remote call.
                    return ResultModel.Success();
                }
                else if (model.taskType == TaskRequestType.rgvtask)
                {
                    InterfaceConfiguration requestExecuteUrl = null;
                    // rgvtask requests go to the interface configured for stacker execution, found
                    // by the same AreaId 0 first rule.
                    InterfaceConfiguration InterfaceConfig1 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机执行申请" && it.AreaId == 0);
                    if (InterfaceConfig1 == null)
                    {
                        InterfaceConfiguration InterfaceConfig2 = _wCSConfig.InterfaceConfig.Find(it => it.Enabled == Enabled.Enable && it.InterfaceName == "堆垛机执行申请" && it.AreaId == model.areaId);
                        if (InterfaceConfig2 == null) return ResultModel.Failed("未配置堆垛机执行申请接口地址!");
                        else requestExecuteUrl = InterfaceConfig2;
                    }
                    else
                    {
                        requestExecuteUrl = InterfaceConfig1;
                    }
                    // There is no duplicate check and no stored row here. The payload gets an id
                    // with the stacker operation prefix, and the remote result is returned
                    // directly.
                    var requestModel = _mapper.Map<requestStackerTasksExecute>(model);
                    requestModel.taskId = ((int)OrderPrefix.堆垛机操作).ToString() + IdHelper.NextId().ToString();
                    IResultModel result = await _toolsService.RequestApi(requestModel, requestExecuteUrl, model.areaId, requestModel.reqSource, requestModel.taskId);
                    return result;
                }
                else
                {
                    // Any other taskType is rejected with no side effects.
                    return ResultModel.Failed("任务申请类型不明确!");
                };

            }
            catch (Exception ex)
            {
                // Unlike Delete, the failure text carries the full exception string, stack trace
                // included. An exception thrown before Commit leaves the unit of work to be
                // disposed uncommitted.
                return ResultModel.Failed("任务申请执行异常：" + ex?.ToString());
            }
        }

    }
}
