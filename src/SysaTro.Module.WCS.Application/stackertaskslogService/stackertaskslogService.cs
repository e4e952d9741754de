/*
 * Manages stacker task history records keyed by Int64 ids, using the injected IMapper to move
 * between view models and entities and the history repository for storage. Query returns a page of
 * entities with a total, Add maps and inserts a new record, and Delete removes one by id. Edit
 * loads a record as an update model, and Update reloads it, overlays the submitted values and
 * saves it. Every result is wrapped in an IResultModel, with NotExists when a lookup finds no
 * record.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.stackertaskslog;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;
using System;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.stackertaskslogService
{
    /// <summary>
    /// 堆垛机任务历史服务接口实现
    /// </summary>
    public class stackertaskslogService : IstackertaskslogService
    {
        private readonly IMapper _mapper;

        private readonly IstackertaskslogRepository _repository;

        #region 构造函数
        /// <summary>
        /// 堆垛机任务历史服务
        /// </summary>
        public stackertaskslogService(IMapper mapper,
        IstackertaskslogRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        #endregion

        #region 查询
        /// <summary>
        /// 查询 堆垛机任务历史
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Query(stackertaskslogQueryModel model)
        {
            // Total is assigned after Rows, so model.TotalCount is read once the awaited query has
            // finished and reflects anything that query set on the model.
            var result = new QueryResultModel<stackertaskslogEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }
        #endregion

        #region 增加
        /// <summary>
        /// 增加 堆垛机任务历史
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Add(stackertaskslogAddModel model)
        {
            // A fresh entity is built from the add model; members it has no counterpart for stay
            // at their default values.
            stackertaskslogEntity entity = _mapper.Map<stackertaskslogEntity>(model);
            bool result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除 堆垛机任务历史
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Delete(Int64 id)
        {
            bool result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }
        #endregion

        #region 编辑
        /// <summary>
        /// 编辑 堆垛机任务历史
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Edit(Int64 id)
        {
            stackertaskslogEntity entity = await _repository.GetAsync(id);
            if (entity == null)
                return ResultModel.NotExists;
            // The update model is returned so the caller receives the record in the same shape it
            // later passes to Update.
            var model = _mapper.Map<stackertaskslogUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改 堆垛机任务历史
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> Update(stackertaskslogUpdateModel model)
        {
            // Fetching the stored record first lets a missing id end in NotExists before any
            // mapping or write happens.
            stackertaskslogEntity entity = await _repository.GetAsync(model.Id);
            if (entity == null)
                return ResultModel.NotExists;

            // Overwrites the loaded entity in place, leaving members with no matching model
            // property as they were read from storage.
            _mapper.Map(model, entity);
            bool result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        #endregion

    }
}
