/*
 * Serves equipment records: paged queries, creation, guarded deletion, edit-form loading, updates,
 * lookup by equipment number and connection-status changes. Request models become equipmentEntity
 * through the AutoMapper maps in this folder's MapperConfig. Every write goes through the injected
 * equipment repository, and its outcome is wrapped in an IResultModel. Only deletion consults the
 * station and station-detail repositories; it refuses while any live row there still refers to the
 * equipment number. Update and connection-status changes first load the stored entity by Id, then
 * modify and save that same instance.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Mapper.AutoMapper;
using AutoMapper;
using SysaTro.Module.WCS.Domain.equipment;
using SysaTro.Module.WCS.Domain.equipment.Models;
using SysaTro.Module.WCS.Application.equipmentService.ViewModels;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.stationdetail;
using SysaTro.Module.WCS.Domain.Wcs;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.equipmentService
{
    /// <summary>
    /// 设备表服务
    /// </summary>
    public class equipmentService : IequipmentService
    {
        private readonly IMapper _mapper;
        private readonly IequipmentRepository _repository;
        private readonly IstationRepository _stationRepository;
        private readonly IstationdetailRepository _stationdetailRepository;

        public equipmentService(IMapper mapper, IequipmentRepository repository,
            IstationRepository stationRepository, IstationdetailRepository stationdetailRepository)
        {
            _mapper = mapper;
            _repository = repository;
            _stationRepository = stationRepository;
            _stationdetailRepository = stationdetailRepository;
        }

        /// <summary>
        /// 设备表查询
        /// </summary>
        /// <param name="model">设备表查询入参</param>
        /// <returns>返回设备表查询结果</returns>
        public async Task<IResultModel> Query(equipmentQueryModel model)
        {
            // Rows is assigned before Total, so model.TotalCount is read only after the repository
            // query on the same model object has finished. Swapping the two would read it before
            // the query ran.
            QueryResultModel<equipmentEntity> result = new QueryResultModel<equipmentEntity>()
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        /// <summary>
        /// 设备表新增
        /// </summary>
        /// <param name="model">设备表新增模型</param>
        /// <returns>返回设备表新增结果</returns>
        public async Task<IResultModel> Add(equipmentAddModel model)
        {
            // The add model carries no Id, so nothing in the request sets the new entity's key.
            var entity = _mapper.Map<equipmentEntity>(model);

            var result = await _repository.AddAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 设备表删除
        /// </summary>
        /// <param name="id">设备表主键Id</param>
        /// <returns>返回设备表删除结果</returns>
        public async Task<IResultModel> Delete(long id)
        {
            // Matches only a live record that is not flagged Deleted. Its equipment number is the
            // key that both binding checks below search on.
            var Equment = await _repository.Find( t => t.Id == id && t.Deleted == false).FirstAsync();
            if (Equment != null)
            {
                // Stations refer to equipment by number in stationEquipment, not by Id, and any
                // live match blocks deletion. This check runs first, so when both a station and an
                // offset record exist, the station message is the one returned.
                var Station = await _stationRepository.Find(t =>
                    t.stationEquipment == Equment.equipmentNo && t.Deleted == false).CountAsync();
                if (Station > 0)
                {
                    return ResultModel.Failed("此设备已有站点绑定!不可删除!");
                }

                // Station-detail offset rows also reference the equipment number, and any live one
                // blocks deletion.
                var StationDetial = await _stationdetailRepository.Find(t =>
                    t.equipmentNo == Equment.equipmentNo && t.Deleted == false).CountAsync();
                if (StationDetial > 0)
                {
                    return ResultModel.Failed("此设备已有偏移量配置!不可删除!");
                }

                var result = await _repository.SoftDeleteAsync( id);
                return ResultModel.Result(result);
            }
            else
            {
                // If no live record matched, the soft delete is still requested by id, without the
                // binding checks, and its outcome is returned.
                var result = await _repository.SoftDeleteAsync( id);
                return ResultModel.Result(result);
            }
        }

        /// <summary>
        /// 设备表修改
        /// </summary>
        /// <param name="id">设备表主键Id</param>
        /// <returns>返回设备表修改结果</returns>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            if (entity == null) return ResultModel.NotExists;

            // Returns the stored record reshaped as an update model, Id included, so a client can
            // edit it and send it back to Update.
            var model = _mapper.Map<equipmentUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        /// <summary>
        /// 设备表更新
        /// </summary>
        /// <param name="model">设备表更新模型</param>
        /// <returns>返回设备表更新结果</returns>
        public async Task<IResultModel> Update(equipmentUpdateModel model)
        {
            // Loading first lets an unknown Id return NotExists instead of attempting a write.
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;

            // Copies the request onto the loaded entity rather than building a new one, so entity
            // properties the update model lacks keep their stored values.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);

            return ResultModel.Result(result);
        }

        /// <summary>
        /// 设备表查询通过EquipmentNo
        /// </summary>
        /// <param name="equipmentNo">设备表设备编码</param>
        /// <returns>返回设备表修改结果</returns>
        public async Task<IResultModel> Get(string equipmentNo)
        {
            // Only an exact empty string returns success with no data. A null number is not equal
            // to string.Empty and goes on to the query.
            if (equipmentNo == string.Empty)
            {
                return ResultModel.Success();
            }

            // Reuses the paged query with only the number filled in and takes the first row. How
            // the number is matched is up to the repository query, and no row gives a plain
            // failure.
            var entityList = await _repository.Query(new equipmentQueryModel()
            {
                equipmentNo = equipmentNo
            });
            var entity = entityList.FirstOrDefault();
            if (entity != null)
            {
                return ResultModel.Success(entity);
            }

            return ResultModel.Failed();
        }

        public async Task<IResultModel> UpdateConnectStatusStatus(connectStatusUpdateModel model)
        {
            // An unknown Id skips the update and falls through to the not-found failure at the
            // end.
            var Eqment = await _repository.GetAsync(model.Id);
            if (Eqment != null)
            {
                // Changes only connectStatus, connectMsg and ModifiedTime, leaving every other
                // field as loaded. The timestamp is local time from DateTime.Now.
                Eqment.connectStatus = model.equipmentConnectType;
                Eqment.connectMsg = model.connectMsg;
                Eqment.ModifiedTime = DateTime.Now;

                var result = await _repository.UpdateAsync(Eqment);
                if (result == true)
                {
                    return ResultModel.Success();
                }
                else
                {
                    return ResultModel.Failed("更新设备连接状态失败!");
                }
            }

            return ResultModel.Failed("未找到此设备相关配置!");
        }
    }
}
