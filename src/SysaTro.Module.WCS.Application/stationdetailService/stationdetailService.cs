/*
 * Manages station offset-address rows through the repository: paged query, single add, soft
 * delete, load-for-edit and update. It can also generate a numbered run of stations in bulk, or
 * copy one station's rows to a new station number. Both bulk paths build all entities in memory
 * first. They reject the whole batch if any generated stationName already exists among non-deleted
 * rows, then insert inside a unit of work opened from the DbContext and commit only after the
 * inserts report success. GetAddressLength supplies the byte length that AddStationAddress stores
 * on each row for fixed-size PLC types, and exceptions in the bulk paths become failed results.
 */
using AutoMapper;
using SysaTro.Module.WCS.Domain.stationdetail;
using SysaTro.Module.WCS.Domain.stationdetail.Models;
using SysaTro.Module.WCS.Infrastructure;
using System.Threading.Tasks;
using SysaTro.Module.WCS.Application.stationdetailService.ViewModels;
using System;
using SysaTro.Module.WCS.Domain.EnumCommon;
using System.Linq;
using SysaTro.Module.WCS.Infrastructure.Repositories;
using SysaTro.Module.WCS.Domain.stationplctype;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace SysaTro.Module.WCS.Application.stationdetailService
{
    public class stationdetailService : IstationdetailService
    {
        private readonly IMapper _mapper;
        private readonly IstationdetailRepository _repository;
        private readonly IstationplctypeRepository _stationplctypeRepository;
        /// <summary>
        /// Used only to open the unit of work that groups the bulk inserts into one commit.
        /// </summary>
        private readonly WCSDbContext _dbContext;
        public stationdetailService(IMapper mapper, IstationdetailRepository repository, IstationplctypeRepository stationplctypeRepository, WCSDbContext dbContext)
        {
            _mapper = mapper;
            _repository = repository;
            _stationplctypeRepository = stationplctypeRepository;
            _dbContext = dbContext;
        }

        public async Task<IResultModel> Query(stationdetailQueryModel model)
        {
            // Object initializers run in order, so TotalCount is read only after the repository
            // query has completed.
            var result = new QueryResultModel<stationdetailEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount,
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(stationdetailAddModel model)
        {
            // Maps the add model to a new entity through the MapperConfig mapping; no field checks
            // happen before the insert.
            var entity = _mapper.Map<stationdetailEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }
        public async Task<IResultModel> Delete(long id)
        {
            var result = await _repository.SoftDeleteAsync(id);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            // An unknown id yields NotExists instead of an empty model.
            if (entity == null) return ResultModel.NotExists;

            // Maps back to the update model so the caller receives the fields in the shape Update
            // accepts.
            var model = _mapper.Map<stationdetailUpdateModel>(entity);
            return ResultModel.Success(model);
        }
        public async Task<IResultModel> Update(stationdetailUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;

            // Copies the model onto the loaded entity in place, so destination members without a
            // source value keep their stored values.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }
        public async Task<IResultModel> AddStationAddress(stationdetailAddressAddModel model)
        {
            try
            {
                // Zero or negative counts are rejected before anything is built or queried.
                if (model.stationQty <= 0)
                {
                    return ResultModel.Failed("站点数量必须大于0");
                }
                string addressLength = "";
                // String and CharArrays have no fixed size, so the caller must give an all-digit
                // length: "20" passes, while "", "-1" or "1.5" fail. Every other type takes its
                // fixed length from GetAddressLength.
                if (model.addressType == PLCDataType.String || model.addressType == PLCDataType.CharArrays)
                {
                    //如果数据类型是String 或者CharArrays 那么地址长度必填且必须为纯数字
                    if (!string.IsNullOrEmpty(model.addressLength) && System.Text.RegularExpressions.Regex.IsMatch(model.addressLength, @"^\d+$"))
                    {
                        addressLength = model.addressLength;
                    }
                    else
                    {
                        return ResultModel.Failed("数据类型为String或者CharArrays时地址长度必填且必须为纯数字!");
                    }
                }
                else
                {
                    addressLength = (await GetAddressLength(model.addressType)).Data;
                    // An empty length means GetAddressLength had no case for the type, which
                    // includes a null addressType.
                    if (string.IsNullOrEmpty(addressLength))
                    {
                        return ResultModel.Failed("无此数据类型:" + model.addressType);
                    }
                }
                List<stationdetailEntity> stationdetailEntities = new List<stationdetailEntity> { };
                List<string> AddressCheck = new List<string> { };
                // Each i yields one row. With stationPrefix "S", stationNo 10, stationQty 3,
                // flagName "Ready", stationDesc "in", stationAddress "DB1", addressStart 0 and
                // addressGain 2, this gives stationNo S10, S11, S12 and stationName S10_Ready,
                // S11_Ready, S12_Ready. It also gives stationDesc S10(in) and so on, and
                // stationAddress DB1.0, DB1.2, DB1.4.
                for (int i = 0; i < model.stationQty; i++)
                {
                    stationdetailEntity stationdetailEntity = new stationdetailEntity
                    {
                        stationNo = model.stationPrefix + (model.stationNo.ToInt() + i).ToString(),
                        flagName = model.flagName,
                        stationName = model.stationPrefix + (model.stationNo.ToInt() + i).ToString() + "_" + model.flagName,
                        stationDesc = model.stationPrefix + (model.stationNo.ToInt() + i).ToString() + "(" + model.stationDesc + ")",
                        stationAddress = model.stationAddress + "." + (model.addressStart + model.addressGain * i).ToString(),
                        stationType = model.addressType,
                        stationLength = addressLength,
                        equipmentNo = model.equipmentNo,
                        InteractionMode = model.InteractionMode
                    };
                    stationdetailEntities.Add(stationdetailEntity);
                    // Holds the same stationName strings as the entities, for the duplicate lookup
                    // below.
                    AddressCheck.Add(model.stationPrefix + (model.stationNo.ToInt() + i).ToString() + "_" + model.flagName);
                }
                // Only non-deleted rows count as clashes, and only the first clash is reported.
                // Nothing is written when any generated name is already taken.
                IList<stationdetailEntity> CheckAddress = await _repository.Find(t => AddressCheck.Contains(t.stationName) && t.Deleted == false).ToListAsync();
                if (CheckAddress.Count > 0)
                {
                    return ResultModel.Failed("站点地址:" + CheckAddress[0].stationName + "已存在!");
                }
                // The station batch insert and the optional flag insert share this unit of work.
                // The early returns below skip Commit, leaving it uncommitted when it is disposed.
                using (var uow = _dbContext.NewUnitOfWork())
                {
                    if (stationdetailEntities.Count > 0)
                    {
                        var Res = await _repository.AddAsync(stationdetailEntities, uow);
                        if (Res)
                        {
                            //然后将标记名字和中文描述插入到plc字段表中
                            var stationPlctype = await _stationplctypeRepository.Find(t => t.flagName == model.flagName).FirstAsync();
                            if (stationPlctype == null)
                            {
                                stationplctypeEntity stationplctypeEntity = new stationplctypeEntity { flagName = model.flagName, stationDesc = model.stationDesc };
                                Res = await _stationplctypeRepository.AddAsync(stationplctypeEntity, uow);
                                if (Res)
                                {
                                    uow.Commit();
                                    return ResultModel.Success();
                                }
                                else
                                {
                                    return ResultModel.Failed("标记添加失败!");
                                }
                            }
                            else
                            {
                                // The flag already exists, so committing the station rows alone
                                // completes the request.
                                uow.Commit();
                                return ResultModel.Success();
                            }
                        }
                        else
                        {
                            return ResultModel.Failed("交互偏移量地址配置失败!");
                        }
                    }
                    return ResultModel.Failed("传入参数无法配置交互偏移量地址");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or inserts becomes a failed result that carries
                // the exception message.
                return ResultModel.Failed("偏移量地址配置异常:" + ex.Message);
            }
        }
        /// <summary>
        /// Returns, as a string, the byte length a fixed-size PLC data type occupies: 1 for Bool
        /// and Bytes, 2 for Word and Int, 4 for DWord, Real and DInt, and 8 for LReal, LInt and
        /// LWord. Any other value, including null, still yields a success result, but with an empty
        /// string, so callers must test Data for emptiness.
        /// </summary>
        public async Task<IResultModel<string>> GetAddressLength(PLCDataType? Type)
        {
            var resultModel = new ResultModel<string>();
            try
            {
                // The switch is synchronous; Task.Run just hands its result back as an awaitable
                // task.
                return await Task.Run(() =>
                {
                    string Length = "";
                    switch (Type)
                    {
                        case PLCDataType.Bool:
                            Length = "1";
                            break;
                        case PLCDataType.Bytes:
                            Length = "1";
                            break;
                        case PLCDataType.DWord:
                            Length = "4";
                            break;
                        case PLCDataType.Word:
                            Length = "2";
                            break;
                        case PLCDataType.Real:
                            Length = "4";
                            break;
                        case PLCDataType.DInt:
                            Length = "4";
                            break;
                        case PLCDataType.LReal:
                            Length = "8";
                            break;
                        case PLCDataType.LInt:
                            Length = "8";
                            break;
                        case PLCDataType.Int:
                            Length = "2";
                            break;
                        case PLCDataType.LWord:
                            Length = "8";
                            break;
                        default:
                            Length = "";
                            break;
                    }
                    return resultModel.Success(Length, "success");
                }
                );
            }
            catch (Exception ex)
            {
                return resultModel.Failed("获取异常:" + ex.Message);
            }

        }
        public async Task<IResultModel> CopyStationAddress(stationdetailAddressCopyModel model)
        {
            try
            {
                // Every non-deleted row of the source station is copied. If none is found there is
                // nothing to copy and the request fails.
                IList<stationdetailEntity> stationOld = await _repository.Find(t => t.stationNo == model.stationNo && t.Deleted == false).ToListAsync();
                if (stationOld.Count > 0)
                {
                    List<stationdetailEntity> stationdetailEntities = new List<stationdetailEntity> { };
                    List<string> AddressCheck = new List<string> { };
                    foreach (var item in stationOld)
                    {
                        // A copy keeps the source's flag, address, type, length and interaction
                        // mode. It takes the new station number and the request's equipmentNo, and
                        // its stationName becomes the new number, "_" and the flag. stationDesc
                        // replaces everything before the first '(' with the new number, so
                        // "S10(in)" copied to S20 becomes "S20(in)"; a description without '(' or
                        // a null one is copied unchanged.
                        stationdetailEntity stationdetailEntity = new stationdetailEntity()
                        {
                            stationNo = model.StationNoNew,
                            flagName = item.flagName,
                            stationName = model.StationNoNew + "_" + item.flagName,
                            stationDesc = item.stationDesc?.IndexOf('(') >= 0 ? model.StationNoNew + item.stationDesc.Substring(item.stationDesc.IndexOf('(')) : item.stationDesc,
                            stationAddress = item.stationAddress,
                            stationType = item.stationType,
                            stationLength = item.stationLength,
                            equipmentNo = model.equipmentNo,
                            InteractionMode = item.InteractionMode,
                        };
                        stationdetailEntities.Add(stationdetailEntity);
                        AddressCheck.Add(stationdetailEntity.stationName);
                    }
                    // Uses the same clash rule as AddStationAddress: any non-deleted row already
                    // carrying one of the new names blocks the whole copy.
                    IList<stationdetailEntity> CheckAddress = await _repository.Find(t => AddressCheck.Contains(t.stationName) && t.Deleted == false).ToListAsync();
                    if (CheckAddress.Count > 0)
                    {
                        return ResultModel.Failed("站点地址:" + CheckAddress[0].stationName + "已存在!");
                    }
                    // Commit is reached only after the batch insert reports success.
                    using (var uow = _dbContext.NewUnitOfWork())
                    {
                        if (stationdetailEntities.Count > 0)
                        {
                            var Res = await _repository.AddAsync(stationdetailEntities, uow);
                            if (Res)
                            {
                                uow.Commit();
                                return ResultModel.Success();
                            }
                            else
                            {
                                return ResultModel.Failed("交互偏移量地址配置失败!");
                            }
                        }
                        return ResultModel.Failed("传入参数无法配置交互偏移量地址");
                    }
                }
                else
                {
                    return ResultModel.Failed("没有站点:" + model.stationNo + "的偏移量配置!不可负责");
                }
            }
            catch (Exception ex)
            {
                return ResultModel.Failed("偏移量复制异常:" + ex.Message);
            }
        }

    }
}
