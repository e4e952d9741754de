/*
 * Handles station read data: queries, adds, deletes, loads and updates plcdataEntity rows through
 * the injected repository, using AutoMapper to move between view models and entities and wrapping
 * each outcome in a result model. Edit and Update work as a pair: Edit hands out an update model
 * for a stored row, and Update writes a submitted one back onto that row. InsertData works as an
 * upsert keyed on station number. It creates a row for a station it has not seen and otherwise
 * overwrites the read fields of the row it finds.
 */
using AutoMapper;
using SysaTro.Module.WCS.Application.plcdataService.ViewModels;
using SysaTro.Module.WCS.Domain.plcdata;
using SysaTro.Module.WCS.Domain.plcdata.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.plcdataService
{
    /// <summary>
    /// 站点读取数据服务接口实现
    /// </summary>
    public class plcdataService : IplcdataService
    {
        private readonly IMapper _mapper;
        private readonly IplcdataRepository _repository;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mapper"></param>
        /// <param name="repository"></param>
        public plcdataService(IMapper mapper, IplcdataRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        /// <summary>
        /// 查询分页数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IResultModel> Query(plcdataQueryModel model)
        {
            // Object initializers run in order, so TotalCount is read only after the query has
            // been awaited, and any count the repository writes onto the model during Query is
            // included.
            var result = new QueryResultModel<plcdataEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }



        /// <summary>
        /// 添加站点读取数据
        /// </summary>
        /// <param name="model">添加站点读取数据实体</param>
        /// <returns></returns>
        public async Task<IResultModel> Add(plcdataAddModel model)
        {
            // The new entity gets only the members whose names match the add model; the rest keep
            // their defaults.
            var entity = _mapper.Map<plcdataEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }



        /// <summary>
        /// 删除站点读取数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Delete(long id)
        {
            var result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }




        /// <summary>
        /// 修改站点读取数据(获取一条记录)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            // An id with no stored row returns NotExists instead of mapping a null entity.
            if (entity == null) return ResultModel.NotExists;
            var model = _mapper.Map<plcdataUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        /// <summary>
        /// 修改站点读取数据(保存更新)
        /// </summary>
        /// <param name="model">站点读取数据修改实体</param>
        /// <returns></returns>
        public async Task<IResultModel> Update(plcdataUpdateModel model)
        {
            // The stored row is loaded first so the mapping below overwrites its fields in place;
            // an id with no row returns NotExists before anything is written.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;
            // Every property of the update model, including ones left null, is copied onto the
            // loaded entity before it is saved.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }


        public async Task<IResultModel> InsertData(insertPlCData model)
        {
            try
            {
                // Only the first row with the incoming station number is used, so one row per
                // station is read and overwritten by later calls.
                var Station =await _repository.Find(t=>t.stationNo == model.stationEntity.stationNo, true).FirstAsync();
                if (Station == null)
                {
                    // No row for this station yet: one is built from the request, with
                    // equipmentName taken from the station name and CreatedTime set to local time.
                    var entity = new plcdataEntity()
                    {
                        stationNo = model.stationEntity.stationNo,
                        stationName = model.stationEntity.stationName,
                        equipmentNo = model.stationEntity.stationEquipment,
                        equipmentName = model.stationEntity.stationName,
                        readResult = model.result,
                        readMessage = model.message,
                        readData = model.readData,
                        CreatedTime = DateTime.Now
                    };
                    var result = await _repository.AddAsync(entity);
                    // The repository's boolean alone picks Success or Failed; the new entity is
                    // not returned.
                    if (result)
                    {
                        return ResultModel.Success();
                    }
                    else
                    {
                        return ResultModel.Failed();
                    }
                }
                else
                {
                    // Existing row: only equipment and read fields and ModifiedTime change, while
                    // stationNo and stationName keep their stored values.
                    Station.equipmentName = model.stationEntity.stationName;
                    Station.equipmentNo = model.stationEntity.stationEquipment;
                    Station.readResult = model.result;
                    Station.readMessage = model.message;
                    Station.readData = model.readData;
                    Station.ModifiedTime = DateTime.Now;
                    if (await _repository.UpdateAsync(Station))
                    {
                        return ResultModel.Success();

                    }
                    else
                    {
                        return ResultModel.Failed();
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, insert or update become a failed result carrying
                // only the exception message, so callers never see them thrown.
                return ResultModel.Failed(ex.Message);
            }
           
        }
    }
}
