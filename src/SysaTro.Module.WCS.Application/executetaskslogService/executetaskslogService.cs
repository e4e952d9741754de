/*
 * Provides create, query, delete, edit-load and update operations for device task execution log
 * records over the injected log repository. Incoming models are converted with the AutoMapper maps
 * in this folder's MapperConfig, and each repository outcome is wrapped in an IResultModel. Unlike
 * equipment deletion, it runs no reference checks and calls DeleteAsync rather than
 * SoftDeleteAsync.
 */
using System;
using System.Threading.Tasks;
using SysaTro.Lib.Mapper.AutoMapper;
using AutoMapper;
using SysaTro.Module.WCS.Domain.executetaskslog;
using SysaTro.Module.WCS.Domain.executetaskslog.Models;
using SysaTro.Module.WCS.Application.executetaskslogService.ViewModels;

namespace SysaTro.Module.WCS.Application.executetaskslogService
{
    /// <summary>
    /// 设备任务执行表服务
    /// </summary>
    public class executetaskslogService : IexecutetaskslogService
    {
        private readonly IMapper _mapper;
        private readonly IexecutetaskslogRepository _repository;

        public executetaskslogService(IMapper mapper, IexecutetaskslogRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        /// <summary>
        /// 设备任务执行表查询
        /// </summary>
        /// <param name="model">设备任务执行表查询入参</param>
        /// <returns>返回设备任务执行表查询结果</returns>
        public async Task<IResultModel> Query(executetaskslogQueryModel model)
        {
            // Total is read from model.TotalCount only after the awaited query in Rows has run on
            // the same model.
            QueryResultModel<executetaskslogEntity> result = new QueryResultModel<executetaskslogEntity>()
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        /// <summary>
        /// 设备任务执行表新增
        /// </summary>
        /// <param name="model">设备任务执行表新增模型</param>
        /// <returns>返回设备任务执行表新增结果</returns>
        public async Task<IResultModel> Add(executetaskslogAddModel model)
        {
            var entity = _mapper.Map<executetaskslogEntity>(model);

            var result = await _repository.AddAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 设备任务执行表删除
        /// </summary>
        /// <param name="id">设备任务执行表主键Id</param>
        /// <returns>返回设备任务执行表删除结果</returns>
        public async Task<IResultModel> Delete(long id)
        {
            // Deletes by id with no prior lookup, so a missing id shows up only in the
            // repository's result.
            var result = await _repository.DeleteAsync(id);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 设备任务执行表修改
        /// </summary>
        /// <param name="id">设备任务执行表主键Id</param>
        /// <returns>返回设备任务执行表修改结果</returns>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            if (entity == null) return ResultModel.NotExists;

            // Returns the record as an update model, Id included, so it can be edited and sent
            // back to Update.
            var model = _mapper.Map<executetaskslogUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        /// <summary>
        /// 设备任务执行表更新
        /// </summary>
        /// <param name="model">设备任务执行表更新模型</param>
        /// <returns>返回设备任务执行表更新结果</returns>
        public async Task<IResultModel> Update(executetaskslogUpdateModel model)
        {
            // A missing record returns NotExists before any mapping. Otherwise the request is
            // copied onto the loaded entity, so properties not on the update model are kept.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;

            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);

            return ResultModel.Result(result);
        }
    }
}
