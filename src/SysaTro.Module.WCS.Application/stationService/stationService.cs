/*
 * Application service for station records. Each method converts between view models and
 * stationEntity through the injected AutoMapper mapper, hands storage to the station repository
 * and returns an IResultModel. Query, Add, Delete, Edit and Update pass straight through to the
 * repository. Get looks up a single station by its station number.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.station.Models;
using SysaTro.Module.WCS.Application.stationService.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.stationService
{
    /// <summary>
    /// 站点表服务
    /// </summary>
    public class stationService : IstationService
    {
        private readonly IMapper _mapper;
        private readonly IstationRepository _repository;
        public stationService(IMapper mapper, IstationRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        public async Task<IResultModel> Query(stationQueryModel model)
        {
            // Rows is awaited before Total reads model.TotalCount, so any count that Query writes
            // onto the query model is the one returned; reordering the initializer would read the
            // count too early.
            var result = new QueryResultModel<stationEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(stationAddModel model)
        {
            // Properties are copied by matching name under the add-model map registered in
            // MapperConfig.
            var entity = _mapper.Map<stationEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Delete(long id)
        {
            // Delete goes through SoftDeleteAsync here, whereas the PLC type service calls
            // DeleteAsync.
            var result = await _repository.SoftDeleteAsync(id);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            // An unknown id yields NotExists rather than an exception.
            if (entity == null) return ResultModel.NotExists;
            // The stored entity is mapped back into the update model, so the caller gets the
            // editable fields together with Id.
            stationUpdateModel model = _mapper.Map<stationUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        public async Task<IResultModel> Update(stationUpdateModel model)
        {
            // The stored entity is loaded first, so the mapping below overwrites only properties
            // the update model has and leaves the rest of the entity as loaded.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        /// <summary>
        /// 获取站点
        /// </summary>
        /// <param name="stationNo"></param>
        /// <returns></returns>
        public async Task<IResultModel> Get(string stationNo)
        {
            // Only the exact empty string short-circuits to success with no payload; a null
            // stationNo still goes on to the query.
            if (stationNo == string.Empty)
            {
                return ResultModel.Success();
            }
            // Filters on stationNo alone; how that filter matches is decided by the repository.
            var entityList = await _repository.Query(new stationQueryModel
            {
                stationNo = stationNo
            });
            // If several stations match, only the first is returned.
            var entity = entityList.FirstOrDefault();
            if (entity != null)
            {
                return ResultModel.Success(entity);
            }
            // No match yields Failed with a null message.
            return ResultModel.Failed(null);
        }
    }
}
