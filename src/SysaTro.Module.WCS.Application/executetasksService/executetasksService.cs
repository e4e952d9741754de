/*
 * Provides paged querying and single-record add, delete, load-for-edit and update of execution
 * task records. It converts between view models and entities through the maps registered in
 * MapperConfig and persists through the injected repository. Each operation wraps its outcome in a
 * result model, and Edit and Update report a missing record as not existing.
 */
using AutoMapper;
using SysaTro.Lib.Data.Query;
using SysaTro.Lib.Utils.Core;
using SysaTro.Module.WCS.Application.executetasksService.ViewModels;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.executetasks.Models;
using System;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.executetasksService
{
    public class executetasksService : IexecutetasksService
    {
        private readonly IMapper _mapper;
        private readonly IexecutetasksRepository _repository;

        public executetasksService(IMapper mapper, IexecutetasksRepository repository)
        {
            this._mapper = mapper;
            this._repository = repository;
        }

        public async Task<IResultModel> Query(executetasksQueryModel model)
        {
            // Rows is awaited before Total is read, so any TotalCount set on the query model
            // during the repository query is the one returned.
            QueryResultModel<executetasksEntity> result = new QueryResultModel<executetasksEntity>
            {
                Rows = await this._repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(executetasksAddModel model)
        {
            var entity = this._mapper.Map<executetasksEntity>(model);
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
            if (entity == null) return ResultModel.NotExists;
            var model = this._mapper.Map<executetasksUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        public async Task<IResultModel> Update(executetasksUpdateModel model)
        {
            var entity = await this._repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            // Maps the model onto the loaded entity in place, so entity members with no
            // counterpart in the model keep their stored values, while null model properties
            // overwrite them.
            this._mapper.Map(model, entity);
            var result = await this._repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
    }
}
