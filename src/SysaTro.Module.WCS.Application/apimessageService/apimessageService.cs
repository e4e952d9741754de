/*
 * Serves the API message log: query, add, hard delete, load-for-edit and update go through the
 * injected repository and the AutoMapper maps from MapperConfig. DeleteLog purges old rows by raw
 * SQL on a fresh connection, from the message table and five task and run log tables. It gets its
 * retention period in days from the WCS configuration and falls back to 90. Every method answers
 * with an IResultModel. Only DeleteLog catches exceptions itself and turns them into a failed
 * result.
 */
using System;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using Dapper;
using AutoMapper;
using SysaTro.Module.WCS.Application.apimessageService.ViewModels;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.apimessage;
using SysaTro.Module.WCS.Domain.apimessage.Models;
using SysaTro.Module.WCS.Infrastructure;
using SysaTro.Module.WCS.Domain.EnumCommon;
using System.Text.RegularExpressions;
using SysaTro.Lib.Config.Abstractions;
using SysaTro.Module.WCS.Infrastructure.Repositories;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.runlog;
using SysaTro.Module.WCS.Domain.stackertaskslog;

namespace SysaTro.Module.WCS.Application.apimessageService
{
    public class apimessageService : IapimessageService
    {
        /// <summary>
        /// 注入映射实例
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// 接口日志信息数据仓储
        /// </summary>
        private readonly IapimessageRepository _repository;
        /// <summary>
        /// Read only by DeleteLog, to find the retention day count in the WCS configuration.
        /// </summary>
        private readonly IConfigProvider _configProvider;

        /// <summary>
        /// 输送机任务日志数据仓储
        /// </summary>
        private readonly IconveyortaskslogRepository _conveyortaskslogRepository;

        /// <summary>
        /// 执行任务数据仓储
        /// </summary>
        private readonly IexecutetasksRepository _executetasksRepository;

        /// <summary>
        /// 请求任务日志数据仓储
        /// </summary>
        private readonly IrequesttaskslogRepository _requesttaskslogRepository;

        /// <summary>
        /// RUN走行日志数据仓储
        /// </summary>
        private readonly IrunlogRepository _runlogRepository;

        /// <summary>
        /// 堆垛机任务日志数据仓储
        /// </summary>
        private readonly IstackertaskslogRepository _stackertaskslogRepository;

        /// <summary>
        /// 数据库上下文
        /// </summary>
        private readonly WCSDbContext _dbContext;

        public apimessageService(IMapper mapper, IapimessageRepository repository, IConfigProvider configProvider, IconveyortaskslogRepository conveyortaskslogRepository, IexecutetasksRepository executetasksRepository, IrequesttaskslogRepository requesttaskslogRepository, IrunlogRepository runlogRepository, IstackertaskslogRepository stackertaskslogRepository, WCSDbContext dbContext)
        {
            _mapper = mapper;
            _repository = repository;
            _configProvider = configProvider;
            _conveyortaskslogRepository = conveyortaskslogRepository;
            _executetasksRepository = executetasksRepository;
            _requesttaskslogRepository = requesttaskslogRepository;
            _runlogRepository = runlogRepository;
            _stackertaskslogRepository = stackertaskslogRepository;
            _dbContext = dbContext;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Query(apimessageQueryModel model)
        {
            // Initializer assignments run in order, so Total is read from model.TotalCount only
            // after the awaited repository query has finished. That ordering matters if the query
            // writes the count back onto the model.
            var result = new QueryResultModel<apimessageEntity>
            {
                Rows = await this._repository.Query(model),
                Total = model.TotalCount
            };

            return ResultModel.Success(result);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Add(apimessageAddModel model)
        {
            // Unlike the area service, nothing checks for an existing duplicate before the mapped
            // entity is inserted.
            var entity = _mapper.Map<apimessageEntity>(model);


            var result = await this._repository.AddAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Delete(long id)
        {
            // This is a physical delete through DeleteAsync, not the soft delete the area service
            // uses.
            var result = await this._repository.DeleteAsync(id);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await this._repository.GetAsync(id);

            if (entity == null) return ResultModel.NotExists;

            // Turns the stored entity into the update model shape, so a caller can edit it and
            // send it back to Update.
            var model = _mapper.Map<apimessageUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Update(apimessageUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);

            if (entity == null) return ResultModel.NotExists;

            // Maps onto the loaded entity in place. Entity properties that the update model does
            // not declare keep their stored values.
            _mapper.Map(model, entity);

            var result = await this._repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }

        #region 接口日志清除
        public async Task<IResultModel> DeleteLog()
        {
            try
            {
                // {0} takes the table name and {1} takes the cutoff date. Each table is expected
                // to have a CreatedTime column.
                string Sql = "DELETE from {0} where CreatedTime<'{1}'";
                // A new connection is opened for the purge and disposed when the block ends,
                // including when an exception escapes to the catch.
                using (var con = _dbContext.NewConnection())
                {
                    // Default retention in days, kept when no matching configuration entry exists
                    // or its value is not purely digits.
                    int Day = 90;
                    var config = _configProvider.Get<WCSConfig>();
                    // The retention entry is the InterfaceConfig item whose InterfaceName is
                    // exactly "Log删除". Its Url field holds the day count, not an address. Find
                    // returns null when no item matches.
                    InterfaceConfiguration LogDeleteConfig = config.InterfaceConfig.Find(it => ("Log删除").Equals(it.InterfaceName));
                    if (LogDeleteConfig != null)
                    {
                        // Only a value made entirely of digits is used. For example, "30" sets Day
                        // to 30, while "30d" or an empty value keeps 90.
                        if (!string.IsNullOrEmpty(LogDeleteConfig.Url) && Regex.IsMatch(LogDeleteConfig.Url, "^\\d+$"))
                        {
                            Day = LogDeleteConfig.Url.ToInt();
                        }
                    }
                    // With Day 30, the cutoff is the local date 30 days before now. With Day 0,
                    // the cutoff is today.
                    DateTime dt = DateTime.Now.AddDays(-Day);
                    // Only the date part is kept, so rows are compared against the start of that
                    // calendar day rather than the current time of day.
                    string DeleteTime = dt.ToString("yyyy-MM-dd");
                    // The six deletes run one after another on the same connection. Their
                    // affected-row counts are overwritten and never inspected. If a later
                    // statement throws, the earlier ones have already executed.
                    int Res = await con.ExecuteAsync(string.Format(Sql, "apimessage", DeleteTime));
                    Res = await con.ExecuteAsync(string.Format(Sql, "conveyortaskslog", DeleteTime));
                    Res = await con.ExecuteAsync(string.Format(Sql, "executetasks", DeleteTime));
                    Res = await con.ExecuteAsync(string.Format(Sql, "requesttaskslog", DeleteTime));
                    Res = await con.ExecuteAsync(string.Format(Sql, "runlog", DeleteTime));
                    Res = await con.ExecuteAsync(string.Format(Sql, "stackertaskslog", DeleteTime));
                    return ResultModel.Success();
                }
            }
            catch (Exception ex)
            {
                // Any exception, from configuration lookup through SQL, is reported as a failed
                // result carrying only its message.
                return ResultModel.Failed(ex.Message);
            }
        }

        #endregion
    }
}
