/*
 * Manages storage areas through the injected repository and AutoMapper. It keeps area codes unique
 * on both add and update. Delete is a soft delete, so rows are marked deleted rather than removed.
 * Edit returns an update model for a form. Get returns the raw entity, and treats id 0 as a
 * request for nothing.
 */
using AutoMapper;
using SysaTro.Module.WCS.Application.areaService.ViewModels;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.area;
using SysaTro.Module.WCS.Domain.area.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using System;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.areaService
{
    public class areaService : IareaService
    {
        /// <summary>
        /// 注入映射实例
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// 库区管理数据仓储
        /// </summary>
        private readonly IareaRepository _repository;

        public areaService(IMapper mapper, IareaRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Query(areaQueryModel model)
        {
            var result = new QueryResultModel<areaEntity>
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
        public async Task<IResultModel> Add(areaAddModel model)
        {
            var entity = _mapper.Map<areaEntity>(model);

            // The mapped entity is built first, but nothing is saved when another area already has
            // this areaCode. In that case the caller gets HasExists.
            if (await this._repository.ExistsAsync(t => t.areaCode == model.areaCode))
            {
                return ResultModel.HasExists;
            }

            var result = await this._repository.AddAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Delete(int id)
        {
            // A soft delete: the row is marked as deleted rather than physically removed.
            var result = await this._repository.SoftDeleteAsync(id);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Edit(int id)
        {
            var entity = await this._repository.GetAsync(id);

            if (entity == null) return ResultModel.NotExists;

            var model = _mapper.Map<areaUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Update(areaUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);

            if (entity == null) return ResultModel.NotExists;

            // The area's own Id is excluded, so saving an area with its unchanged code passes. For
            // example, updating area 5 with code A01 succeeds unless a different area, such as 7,
            // already holds A01.
            if (await this._repository.ExistsAsync(t => t.areaCode == model.areaCode && t.Id != model.Id))
            {
                return ResultModel.HasExists;
            }

            _mapper.Map(model, entity);

            var result = await this._repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }

        /// <summary>
        /// 根据库区ID获取对应库区数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Get(int id)
        {
            // An id of 0 returns success with no data and skips the repository lookup.
            if (id == 0)
            {
                return ResultModel.Success();
            }
            var entity = await this._repository.GetAsync(id);

            if (entity != null)
            {
                // The entity itself is returned here, not an update model, unlike Edit.
                return ResultModel.Success(entity);
            }

            // A missing area yields a plain failure here, where Edit answers NotExists.
            return ResultModel.Failed();
        }
    }
}
