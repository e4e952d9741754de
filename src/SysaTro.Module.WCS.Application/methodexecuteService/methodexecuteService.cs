/*
 * Keeps status rows per area, station number and method name, each holding a heartbeat flag, the
 * latest message and an execution time, and appends run log entries when a station's message
 * changes. Besides the standard query and CRUD operations, the loading methods reset a row, the
 * heartbeat method toggles its flag, and InsertLog updates or creates the row and writes to the
 * run log repository. The method name comes from the declaring type of a passed MethodBase, and
 * every lookup matches on area, station number and that name. The loading, heartbeat and logging
 * methods turn exceptions into failed results instead of throwing.
 */
using AutoMapper;
using SysaTro.Lib.Data.Query;
using SysaTro.Lib.Utils.Core;
using SysaTro.Module.WCS.Application.methodexecuteService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.methodexecute;
using SysaTro.Module.WCS.Domain.methodexecute.Models;
using SysaTro.Module.WCS.Domain.runlog;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.methodexecuteService
{
    public class methodexecuteService : ImethodexecuteService
    {
        private readonly IMapper _mapper;
        private readonly ImethodexecuteRepository _repository;
        /// <summary>
        /// Used only by InsertLog to append run log entries.
        /// </summary>
        private readonly IrunlogRepository _runlogRepository;

        public methodexecuteService(IMapper mapper, ImethodexecuteRepository repository, IrunlogRepository runlogRepository)
        {
            this._mapper = mapper;
            this._repository = repository;
            this._runlogRepository = runlogRepository;
        }

        public async Task<IResultModel> Query(methodexecuteQueryModel model)
        {
            // Rows is awaited before Total is read, so any TotalCount set on the query model
            // during the repository query is the one returned.
            QueryResultModel<methodexecuteEntity> result = new QueryResultModel<methodexecuteEntity>
            {
                Rows = await this._repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(methodexecuteAddModel model)
        {
            var entity = this._mapper.Map<methodexecuteEntity>(model);
            bool result = await this._repository.AddAsync(entity);
            return ResultModel.Result(result);
        }
        public async Task<IResultModel> Delete(long id)
        {
            var result = await this._repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await this._repository.GetAsync(id);
            // A missing id yields the not-exists result rather than an empty model.
            if (entity == null) return ResultModel.NotExists;
            var model = this._mapper.Map<methodexecuteUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        public async Task<IResultModel> Update(methodexecuteUpdateModel model)
        {
            var entity = await this._repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            // Copies the model onto the loaded entity in place, so members the model lacks keep
            // their stored values, but null model properties overwrite them.
            this._mapper.Map(model, entity);
            var result = await this._repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }

        /// <summary>
        /// 加载站点执行方法
        /// </summary>
        /// <param name="stationEntity">对象名称</param>
        /// <param name="method">反射对象</param>
        public async Task<IResultModel> LoadMethod(stationEntity stationEntity, MethodBase method)
        {
            try
            {
                string MethodGroup = method.DeclaringType.Namespace.Split('.').Length > 2 ? method.DeclaringType.Namespace.Split('.')[2] : method.DeclaringType.Namespace;
                string MethodCode = method.DeclaringType.Namespace.Split('.').Length > 4 ? method.DeclaringType.Namespace.Split('.')[4] : method.DeclaringType.Namespace;
                // Takes the text between '<' and '>' in the declaring type's name. For example,
                // "<ReadPlc>d__4" splits on '>' to "<ReadPlc", then on '<' to an empty part and
                // "ReadPlc", giving "ReadPlc". A plain name such as "Worker" has no '<', so the
                // whole name is used.
                string MethodName = method.DeclaringType.Name.Split('>').Length > 0 ? method.DeclaringType.Name.Split('>')[0].Split('<').Length > 1 ? method.DeclaringType.Name.Split('>')[0].Split('<')[1] : method.DeclaringType.Name : method.DeclaringType.Name;
                // An existing row for the same area, station and method name is deleted and
                // replaced below, so each load starts from a reset heartbeat, zero execution time
                // and empty message.
                var Method = await this._repository.Find(t => t.areaId == stationEntity.areaId && t.stationNo == stationEntity.stationNo && t.method == MethodName, true).FirstAsync();
                if (Method != null) //原数据删除
                {
                    await _repository.DeleteAsync(Method.Id);
                }
                //添加数据
                var methodexecuteEntity = new methodexecuteEntity()
                {
                    areaId = stationEntity.areaId,
                    stationNo = stationEntity.stationNo,
                    method = MethodName,
                    methodDesc = "",
                    methodHeart = true,
                    executeTime = 0,
                    message = ""
                };
                // Only CreatedTime is set on this insert; ModifiedTime is not assigned here,
                // unlike the insert path in InsertLog.
                methodexecuteEntity.CreatedTime = DateTime.Now;
                if (await _repository.AddAsync(methodexecuteEntity))
                {
                    return ResultModel.Success();
                }
                return ResultModel.Failed("站点执行方法添加失败");
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, delete or insert, including a null method or
                // station, come back as a failed result carrying the exception message.
                return ResultModel.Failed("站点方法执行加载异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Applies the same reset as LoadMethod to each station in turn under one method name; an
        /// empty list returns success without touching the repository.
        /// </summary>
        public async Task<IResultModel> LoadMethodLs(List<stationEntity> stationEntitys, MethodBase method)
        {
            try
            {
                foreach (var stationEntity in stationEntitys)
                {
                    string MethodGroup = method.DeclaringType.Namespace.Split('.').Length > 2 ? method.DeclaringType.Namespace.Split('.')[2] : method.DeclaringType.Namespace;
                    string MethodCode = method.DeclaringType.Namespace.Split('.').Length > 4 ? method.DeclaringType.Namespace.Split('.')[4] : method.DeclaringType.Namespace;
                    // Same name extraction as in LoadMethod, so every station gets the same method
                    // name.
                    string MethodName = method.DeclaringType.Name.Split('>').Length > 0 ? method.DeclaringType.Name.Split('>')[0].Split('<').Length > 1 ? method.DeclaringType.Name.Split('>')[0].Split('<')[1] : method.DeclaringType.Name : method.DeclaringType.Name;
                    var Method = await this._repository.Find(t => t.areaId == stationEntity.areaId && t.stationNo == stationEntity.stationNo && t.method == MethodName, true).FirstAsync();
                    if (Method != null) //原数据删除
                    {
                        await _repository.DeleteAsync(Method.Id);
                    }
                    //添加数据
                    var methodexecuteEntity = new methodexecuteEntity()
                    {
                        areaId = stationEntity.areaId,
                        stationNo = stationEntity.stationNo,
                        method = MethodName,
                        methodDesc = "",
                        methodHeart = true,
                        executeTime = 0,
                        message = ""
                    };
                    methodexecuteEntity.CreatedTime = DateTime.Now;
                    // Stops at the first failed insert; stations handled earlier keep their new
                    // rows and later ones are not processed.
                    if (!await _repository.AddAsync(methodexecuteEntity))
                    {
                        return ResultModel.Failed("站点执行方法添加失败");
                    }
                }
                return ResultModel.Success();
            }
            catch (Exception ex)
            {
                // An exception at any station also ends the loop, leaving earlier stations already
                // reset.
                return ResultModel.Failed("站点方法执行加载异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 方法执行心跳
        /// </summary>
        public async Task<IResultModel> MethodHeart(stationEntity stationEntity, MethodBase method)
        {
            try
            {
                string MethodGroup = method.DeclaringType.Namespace.Split('.').Length > 2 ? method.DeclaringType.Namespace.Split('.')[2] : method.DeclaringType.Namespace;
                string MethodCode = method.DeclaringType.Namespace.Split('.').Length > 4 ? method.DeclaringType.Namespace.Split('.')[4] : method.DeclaringType.Namespace;
                string MethodName = method.DeclaringType.Name.Split('>').Length > 0 ? method.DeclaringType.Name.Split('>')[0].Split('<').Length > 1 ? method.DeclaringType.Name.Split('>')[0].Split('<')[1] : method.DeclaringType.Name : method.DeclaringType.Name;
                var Method = await this._repository.Find(t => t.areaId == stationEntity.areaId && t.stationNo == stationEntity.stationNo && t.method == MethodName, true).FirstAsync();
                // Unlike InsertLog, a missing row is not created here; the caller gets a failure
                // instead.
                if (Method != null)
                {
                    // Flips the stored flag on every call, so successive heartbeats store true,
                    // false, true.
                    Method.methodHeart = !Method.methodHeart;
                    Method.ModifiedTime = DateTime.Now;
                    if (await _repository.UpdateAsync(Method))
                    {
                        return ResultModel.Success();
                    }
                    return ResultModel.Failed("方法心跳更新失败!");
                }
                return ResultModel.Failed("无此点位执行的方法");
            }
            catch (Exception ex)
            {
                return ResultModel.Failed("方法心跳更新异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 记录操作日志
        /// </summary>
        public async Task<IResultModel> InsertLog(insertLogModel insertLogModel)
        {
            try
            {
                string MethodGroup = insertLogModel.method.DeclaringType.Namespace.Split('.').Length > 2 ? insertLogModel.method.DeclaringType.Namespace.Split('.')[2] : insertLogModel.method.DeclaringType.Namespace;
                string MethodCode = insertLogModel.method.DeclaringType.Namespace.Split('.').Length > 4 ? insertLogModel.method.DeclaringType.Namespace.Split('.')[4] : insertLogModel.method.DeclaringType.Namespace;
                // Same '<'/'>' name extraction as LoadMethod, applied to the declaring type of the
                // method carried in the log model.
                string MethodName = insertLogModel.method.DeclaringType.Name.Split('>').Length > 0 ? insertLogModel.method.DeclaringType.Name.Split('>')[0].Split('<').Length > 1 ? insertLogModel.method.DeclaringType.Name.Split('>')[0].Split('<')[1] : insertLogModel.method.DeclaringType.Name : insertLogModel.method.DeclaringType.Name;
                var StationExcute = await this._repository.Find(t => t.stationNo == insertLogModel.stationEntity.stationNo && t.method == MethodName && t.areaId == insertLogModel.stationEntity.areaId, true).FirstAsync();

                if (StationExcute != null)
                {
                    // Only a changed message is recorded. For messages "A", "A", "B", the row and
                    // run log are written for the first "A" and for "B". The repeat returns
                    // success with no writes, so its execution time and result are dropped and the
                    // heartbeat is not flipped.
                    if (StationExcute.message != insertLogModel.msg)
                    {
                        StationExcute.message = insertLogModel.msg;
                        // Each recorded change also flips the heartbeat, the same toggle
                        // MethodHeart performs.
                        StationExcute.methodHeart = !StationExcute.methodHeart;
                        StationExcute.executeTime = insertLogModel.excuteTime;
                        StationExcute.ModifiedTime = DateTime.Now;
                        await _repository.UpdateAsync(StationExcute);
                        // The run log gets one entry per recorded change, including the container
                        // code and success flag, which the status row does not store.
                        var runlogEntity = new runlogEntity
                        {
                            areaId = insertLogModel.stationEntity.areaId,
                            stationNo = insertLogModel.stationEntity.stationNo,
                            containerCode = insertLogModel.containerCode,
                            method = MethodName,
                            success = insertLogModel.result,
                            message = insertLogModel.msg,
                            executeTime = insertLogModel.excuteTime
                        };
                        runlogEntity.CreatedTime = DateTime.Now;
                        await _runlogRepository.AddAsync(runlogEntity);
                        // Success here depends only on no exception being thrown; the boolean
                        // results of the update and the log insert are not inspected.
                        return ResultModel.Success();
                    }
                    return ResultModel.Success();
                }
                else
                {
                    // The first log for this station and method creates the status row from the
                    // log data, with heartbeat true and both timestamps set, so later calls take
                    // the update path above.
                    var methodexecuteEntity = new methodexecuteEntity()
                    {
                        areaId = insertLogModel.stationEntity.areaId,
                        stationNo = insertLogModel.stationEntity.stationNo,
                        method = MethodName,
                        methodDesc = "",
                        methodHeart = true,
                        executeTime = insertLogModel.excuteTime,
                        message = insertLogModel.msg,
                    };
                    methodexecuteEntity.CreatedTime = DateTime.Now;
                    methodexecuteEntity.ModifiedTime = DateTime.Now;
                    await _repository.AddAsync(methodexecuteEntity);
                    var runlogEntity = new runlogEntity
                    {
                        areaId = insertLogModel.stationEntity.areaId,
                        stationNo = insertLogModel.stationEntity.stationNo,
                        containerCode = insertLogModel.containerCode,
                        method = MethodName,
                        success = insertLogModel.result,
                        message = insertLogModel.msg,
                        executeTime = insertLogModel.excuteTime
                    };
                    runlogEntity.CreatedTime = DateTime.Now;
                    await _runlogRepository.AddAsync(runlogEntity);
                    return ResultModel.Success();
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a null method or station in the model, become a failed
                // result with the exception message; writes completed before the exception are not
                // undone here.
                return ResultModel.Failed("日志记录异常:" + ex.Message);
            }
        }
    }
}
