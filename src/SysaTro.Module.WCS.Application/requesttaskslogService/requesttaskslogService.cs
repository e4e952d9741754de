/*
 * Provides query, add, delete, load and update operations on request-task history rows. It
 * converts view models to requesttaskslogEntity with AutoMapper, persists through the injected
 * repository and wraps each outcome in a result model. Edit returns an update model for a stored
 * row, and Update loads that row again and copies a submitted update model onto it before saving.
 */
using AutoMapper;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.requesttaskslogService
{
    /// <summary>
    /// 任务申请历史表服务接口实现
    /// </summary>
    public class requesttaskslogService : IrequesttaskslogService
    {
        private readonly IMapper _mapper;
        private readonly IrequesttaskslogRepository _repository;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mapper"></param>
        /// <param name="repository"></param>
        public requesttaskslogService(IMapper mapper, IrequesttaskslogRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        /// <summary>
        /// 查询分页数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Query(requesttaskslogQueryModel model)
        {
            // Rows is awaited before TotalCount is read, so a count the repository writes onto the
            // model during Query appears in Total.
            var result = new QueryResultModel<requesttaskslogEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }



        /// <summary>
        /// 添加任务申请历史表
        /// </summary>
        /// <param name="model">添加任务申请历史表实体</param>
        /// <returns></returns>
        public async Task<IResultModel> Add(requesttaskslogAddModel model)
        {
            // Because taskType, containerType and package are non-nullable on the add model, the
            // entity always gets a value for them, the enum default when the caller sent none.
            var entity = _mapper.Map<requesttaskslogEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }



        /// <summary>
        /// 删除任务申请历史表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Delete(long id)
        {
            var result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }




        /// <summary>
        /// 修改任务申请历史表(获取一条记录)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            // An id with no stored row returns NotExists rather than mapping a null entity.
            if (entity == null) return ResultModel.NotExists;
            var model = _mapper.Map<requesttaskslogUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        /// <summary>
        /// 修改任务申请历史表(保存更新)
        /// </summary>
        /// <param name="model">任务申请历史表修改实体</param>
        /// <returns></returns>
        public async Task<IResultModel> Update(requesttaskslogUpdateModel model)
        {
            // Loading first means an unknown id returns NotExists and nothing is written.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            // Every update-model property, including nulls, is copied onto the loaded entity, so
            // the save persists exactly what was submitted.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
    }
}
