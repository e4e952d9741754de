/*
 * Application service for station PLC data types, built the same way as the station service.
 * AutoMapper converts between view models and stationplctypeEntity, the repository stores the
 * records, and each method wraps its outcome in an IResultModel. Unlike the station service, it
 * deletes through DeleteAsync and has no lookup by code.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.stationplctype;
using SysaTro.Module.WCS.Domain.stationplctype.Models;
using SysaTro.Module.WCS.Application.stationplctypeService.ViewModels;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.stationplctypeService
{
    /// <summary>
    /// 站点PLC数据类型服务
    /// </summary>
    public class stationplctypeService : IstationplctypeService
    {
        private readonly IMapper _mapper;
        private readonly IstationplctypeRepository _repository;
        public stationplctypeService(IMapper mapper, IstationplctypeRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        public async Task<IResultModel> Query(stationplctypeQueryModel model)
        {
            // Rows is awaited before Total is read from model.TotalCount, so any count that Query
            // sets on the model is the one reported.
            var result = new QueryResultModel<stationplctypeEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(stationplctypeAddModel model)
        {
            var entity = _mapper.Map<stationplctypeEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Delete(long id)
        {
            // Calls DeleteAsync, not the soft delete that the station service uses.
            var result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            // An unknown id returns NotExists; otherwise the entity is mapped into the update
            // model for editing.
            if (entity == null) return ResultModel.NotExists;
            stationplctypeUpdateModel model = _mapper.Map<stationplctypeUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        public async Task<IResultModel> Update(stationplctypeUpdateModel model)
        {
            // The stored entity is loaded first and the update model is mapped onto it, so entity
            // properties that the update model lacks keep their loaded values.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
    }
}
