/*
 * Handles manual PLC data supplement records. Query, add, delete, load-for-edit and update pass
 * straight through the repository, using AutoMapper. PLCDataInsert instead builds a record from
 * stored configuration. It resolves the station name to exactly one undeleted station detail, then
 * that detail's equipment to exactly one undeleted equipment entry, and rejects Invalid equipment.
 * It then fills a default for an empty value, checks the value with CheckData against the
 * station's data type, and only then saves. Every rule violation or caught exception comes back as
 * a failed result rather than a thrown exception.
 */
using AutoMapper;
using SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.equipment;
using SysaTro.Module.WCS.Domain.plcdatainsert;
using SysaTro.Module.WCS.Domain.plcdatainsert.Models;
using SysaTro.Module.WCS.Domain.stationdetail;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.plcdatainsertService {
    public class plcdatainsertService : IplcdatainsertService
    {
        private readonly IMapper _mapper;
        private readonly IplcdatainsertRepository _repository;
        private readonly IstationdetailRepository _stationdetailRepository;
        private readonly IequipmentRepository _equipmentRepository;
        public plcdatainsertService(IMapper mapper, IplcdatainsertRepository repository,
            IstationdetailRepository stationdetailRepository, IequipmentRepository equipmentRepository)
        {
            _mapper = mapper;
            _repository = repository;
            _stationdetailRepository = stationdetailRepository;
            _equipmentRepository = equipmentRepository;
        }
        /// <summary>
        /// Object initializers run in order, so Total reads model.TotalCount only after the awaited
        /// repository query has returned its rows.
        /// </summary>
        public async Task<IResultModel> Query(plcdatainsertQueryModel model)
        {
            var result = new QueryResultModel<plcdatainsertEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }


        public async Task<IResultModel> Add(plcdatainsertAddModel model)
        {
            // The add model is stored as sent; no station or equipment checks run here, unlike
            // PLCDataInsert.
            var entity = _mapper.Map<plcdatainsertEntity>(model);
            var result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }


        public async Task<IResultModel> Delete(long id)
        {
            var result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }


        /// <summary>
        /// Loads a record and returns it as an update model for editing, or NotExists when the id
        /// matches nothing.
        /// </summary>
        public async Task<IResultModel> Edit(long id)
        {
            var entity = await _repository.GetAsync(id);
            if (entity == null) return ResultModel.NotExists;

            var model = _mapper.Map<plcdatainsertUpdateModel>(entity);
            return ResultModel.Success(model);
        }

        public async Task<IResultModel> Update(plcdatainsertUpdateModel model)
        {
            var entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;

            // Maps into the loaded entity rather than a new one, so entity members the model does
            // not carry keep their loaded values.
            _mapper.Map(model, entity);
            var result = await _repository.UpdateAsync(entity);
            return ResultModel.Result(result);
        }

        /// <summary>
        /// Only stationNo, flagName and value come from the caller; every other field of the saved
        /// record is copied from the matching station detail.
        /// </summary>
        public async Task<IResultModel> PLCDataInsert(plcdatainsertAddValueModel model) {
            try
            {
                // The lookup key joins both parts with an underscore, e.g. stationNo "S01" and
                // flagName "Ready" give "S01_Ready".
                string StationName = model.stationNo + "_" + model.flagName;
                var Stationdetial = await _stationdetailRepository.Find(t => t.stationName == StationName && t.Deleted == false).ToListAsync();
                // Both zero and several matches fail, so the rest of the method always works with
                // exactly one station detail.
                if (Stationdetial.Count == 0)
                {
                    return ResultModel.Failed("无此地址:" + StationName + "的偏移量配置!请检查");
                }
                if (Stationdetial.Count > 1)
                {
                    return ResultModel.Failed("此地址:" + StationName + "有多个偏移量配置!请检查");
                }
                var stationdetailEntitys = Stationdetial[0];

                // Equipment is found through the station detail's equipmentNo, not through
                // anything in the request, and must also match exactly once.
                var Equment = await _equipmentRepository.Find(t => t.equipmentNo == stationdetailEntitys.equipmentNo && t.Deleted == false).ToListAsync();
                if (Equment.Count == 0)
                {
                    return ResultModel.Failed("无此站点" + StationName+"所属设备"+ stationdetailEntitys .equipmentNo+ "的相关配置!请检查!");
                }
                if (Equment.Count > 1)
                {
                    return ResultModel.Failed("此站点"+ StationName + "所属设备" + stationdetailEntitys.equipmentNo + "有多个配置!请检查!");
                }
                var equipmentStatus = Equment[0].equipmentStatus;
                // Only the Invalid status blocks the insert; any other equipment status lets it
                // continue.
                if (equipmentStatus == EnumCommon.Status.Invalid)
                {
                    return ResultModel.Failed("此站点" + StationName + "所属设备" + stationdetailEntitys.equipmentNo + "被禁用!");
                }
                string Value = "";
                // An empty or null value becomes "" for both character types, "False" for boolean
                // and "0" for every other type, so CheckData always gets text it can parse or
                // measure.
                if (string.IsNullOrEmpty(model.value))
                {
                    if (stationdetailEntitys.stationType == EnumCommon.PLCDataType.字符型 || stationdetailEntitys.stationType == EnumCommon.PLCDataType.可视字符型)
                    {
                        Value = "";
                    }
                    else
                    {
                        Value = stationdetailEntitys.stationType == EnumCommon.PLCDataType.布尔型 ? "False" : "0";
                    }
                }
                else
                {
                    Value = model.value;
                }
                // On failure the CheckData result is returned unchanged, so the caller sees its
                // message.
                var Res = CheckData(Value,stationdetailEntitys);
                if (Res.Successful)
                {
                    //说明没问题
                    plcdatainsertEntity plcdatainsertEntity = new plcdatainsertEntity
                    {
                        stationNo = stationdetailEntitys.stationNo,
                        flagName = stationdetailEntitys.flagName,
                        stationName = stationdetailEntitys.stationName,
                        stationDesc = stationdetailEntitys.stationDesc,
                        stationAddress = stationdetailEntitys.stationAddress,
                        stationType = stationdetailEntitys.stationType,
                        stationLength=stationdetailEntitys.stationLength,
                        equipmentNo =stationdetailEntitys.equipmentNo,
                        Status = EnumCommon.PlcDataInsertStatus.未处理,
                        value = Value,
                        Result =EnumCommon.PlcDataInsertResult.数据补充成功,
                    };
                    var Resinsert = await _repository.AddAsync(plcdatainsertEntity);
                    if (Resinsert)
                    {
                        return ResultModel.Success();
                    }
                    else
                    {
                        return ResultModel.Failed("数据保存失败!");
                    }
                }
                else {
                    return Res;
                }
            }
            catch (Exception ex) {
                return ResultModel.Failed("数据补充发生异常:"+ex.Message);
            }

        }

        /// <summary>
        /// Numeric and boolean types are checked only by converting the text; a bad value throws
        /// and ends up in the catch below, not in CheckNews.
        /// </summary>
        public IResultModel CheckData(string Value,stationdetailEntity stationdetail) {
            try
            {
                // "OK" acts as the success marker; only the two character cases overwrite it with
                // an error text.
                string CheckNews = "OK";//记录错误信息
                bool inputResult;
                byte inputResult_byte;
                short inputResult_short;
                ushort inputResult_ushort;
                int inputResult_int;
                uint inputResult_uint;
                long inputResult_long;
                ulong inputResult_ulong;
                float inputResult_float;
                double inputResult_double;
                int CharLength;
                int VCharLength;
                // A stationType that matches no case leaves CheckNews as "OK", so the value passes
                // unchecked.
                switch (stationdetail.stationType)
                {
                    case EnumCommon.PLCDataType.布尔型:
                        // Convert.ToBoolean accepts only "true" or "false" in any letter case, so
                        // "1" throws FormatException.
                        inputResult = Convert.ToBoolean(Value);//如果按字符模式有问题
                        break;
                    case EnumCommon.PLCDataType.字节:
                        inputResult_byte = Convert.ToByte(Value);
                        break;
                    case EnumCommon.PLCDataType.短整数:
                        // Out-of-range text throws OverflowException, e.g. "40000" for a short,
                        // since the short limit is 32767.
                        inputResult_short = Convert.ToInt16(Value);
                        break;
                    case EnumCommon.PLCDataType.无符号短整数:
                        inputResult_ushort = Convert.ToUInt16(Value);
                        break;
                    case EnumCommon.PLCDataType.整数:
                        inputResult_int = Convert.ToInt32(Value);
                        break;
                    case EnumCommon.PLCDataType.无符号整数:
                        inputResult_uint = Convert.ToUInt32(Value);
                        break;
                    case EnumCommon.PLCDataType.长整数:
                        inputResult_long = Convert.ToInt64(Value);
                        break;
                    case EnumCommon.PLCDataType.无符号长整数:
                        inputResult_ulong = Convert.ToUInt64(Value);
                        break;
                    case EnumCommon.PLCDataType.浮点数:
                        inputResult_float = Convert.ToSingle(Value);
                        break;
                    case EnumCommon.PLCDataType.双精度浮点数:
                        inputResult_double = Convert.ToDouble(Value);
                        break;
                    case EnumCommon.PLCDataType.字符型:
                        // The limit is inclusive: with stationLength "10", a 10-character value
                        // passes and an 11-character value fails. Text in stationLength that does
                        // not parse as a number throws and is reported by the catch.
                        CharLength = Convert.ToInt32(stationdetail.stationLength);
                        if (Value.Length > CharLength)
                        {
                            CheckNews = "写入值数据不符合要求!数据类型:" + stationdetail.stationType.ToString() + "写入值:" + Value + ",长度超出设定范围";
                        }
                        break;
                    case EnumCommon.PLCDataType.可视字符型:
                        VCharLength = Convert.ToInt32(stationdetail.stationLength);
                        if (Value.Length > VCharLength)
                        {
                            CheckNews = "写入值数据不符合要求!数据类型:" + stationdetail.stationType.ToString() + "写入值:" + Value + ",长度超出设定范围";
                        }
                        break;

                }
                // The ordinal string comparison only matches the untouched marker.
                if (CheckNews.Equals("OK"))
                {
                    return ResultModel.Success();
                }
                else
                {
                    return ResultModel.Failed(CheckNews);
                }
            }
            catch (Exception ex) {
                return ResultModel.Failed("写入值数据检查发生异常:"+ex.Message);
            }
        }

    }
}
