/*
 * Handles run log records by converting view models to entities and back through the injected
 * IMapper, leaving storage to the run log repository. Add builds and stores a new entity. Edit
 * loads one record and returns it as an update model. Update loads the stored record again, copies
 * the submitted values onto it and saves it. Each method wraps its outcome in an IResultModel, and
 * a lookup that finds nothing yields NotExists.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.runlogService.ViewModels;
using SysaTro.Module.WCS.Domain.methodexecute;
using SysaTro.Module.WCS.Domain.runlog;
using SysaTro.Module.WCS.Domain.runlog.Models;
using System;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.runlogService
{
    /// <summary>
    /// 运行记录服务接口实现
    /// </summary>
    public class runlogService : IrunlogService
    {
        private readonly IMapper _mapper;

        private readonly IrunlogRepository _repository;
        private readonly ImethodexecuteRepository _methodexecuteRepository;

        #region 构造函数
        /// <summary>
        /// 运行记录服务
        /// </summary>
        public runlogService(IMapper mapper,
        IrunlogRepository repository  ,
        ImethodexecuteRepository imethodexecuteRepository)
        {
            _mapper = mapper;
            _repository = repository;
            _methodexecuteRepository = imethodexecuteRepository;
        }

        #endregion

        #region 查询
        /// <summary>
        /// 查询 运行记录
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Query(runlogQueryModel model)
        {
            // Object initializers run in order, so TotalCount is read only after the awaited query
            // returns; a count that query records on the model is what lands in Total.
            var result = new QueryResultModel<runlogEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }
        #endregion

        #region 增加
        /// <summary>
        /// 增加 运行记录
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Add(runlogAddModel model)
        {
            // Relies on the add-model map; the entity is created new, so members with no matching
            // property on the add model keep their defaults.
            runlogEntity entity = _mapper.Map<runlogEntity>(model);
            bool result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除 运行记录
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Delete(Guid id)
        {
            bool result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }
        #endregion

        #region 编辑
        /// <summary>
        /// 编辑 运行记录
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Edit(Guid id)
        {
            runlogEntity entity = await _repository.GetAsync(id);
            if (entity == null)
                return ResultModel.NotExists;
            // Hands back the record shaped as the model Update accepts, so the caller can edit it
            // and submit it unchanged in form.
            var model = _mapper.Map<runlogUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改 运行记录
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Update(runlogUpdateModel model)
        {
            // Loading first turns an Id with no stored record into NotExists instead of attempting
            // an update of nothing.
            runlogEntity entity = await _repository.GetAsync(model.Id);
            if (entity == null)
                return ResultModel.NotExists;

            // Maps into the loaded instance rather than a new entity, so entity members the update
            // model does not match keep their stored values before saving.
            _mapper.Map(model, entity);
            bool result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        #endregion

    }
}
