/*
 * Tests the PLC data services. It covers maintenance of the plcdata and plcdatainsert tables,
 * InsertData's add-or-update of a station's read result, and the checks PLCDataInsert makes before
 * it queues a value to write. The PLCDataInsert tests build their own configuration through
 * Address, which adds equipment rows and a stationdetail offset address for flag F. Insert then
 * reduces each service result to null or the refusal message, so the assertions can match text.
 * Stored rows are read back with Dapper to see which values were queued and in what form.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using SysaTro.Module.WCS.Application.equipmentService;
using SysaTro.Module.WCS.Application.equipmentService.ViewModels;
using SysaTro.Module.WCS.Application.plcdatainsertService;
using SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels;
using SysaTro.Module.WCS.Application.plcdataService;
using SysaTro.Module.WCS.Application.plcdataService.ViewModels;
using SysaTro.Module.WCS.Application.stationdetailService;
using SysaTro.Module.WCS.Application.stationdetailService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.plcdata;
using SysaTro.Module.WCS.Domain.plcdata.Models;
using SysaTro.Module.WCS.Domain.plcdatainsert;
using SysaTro.Module.WCS.Domain.plcdatainsert.Models;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class PlcDataTests
    {
        private readonly WcsFixture _wcs;

        public PlcDataTests(WcsFixture wcs)
        {
            _wcs = wcs;
        }

        // An offset address <no>_F whose equipment has equipmentRows rows with the given status.
        private async Task<(string no, string eq)> Address(PLCDataType type, string length, int equipmentRows = 1, Status? status = (Status)1)
        {
            // Station and equipment numbers come from different prefixes, so each call gets its
            // own pair.
            var (no, eq) = (WcsFixture.Uid("PS"), WcsFixture.Uid("EQ"));
            // An equipmentRows of 0 leaves the address with no equipment and 2 gives it two rows;
            // the refusal tests use both.
            for (var i = 0; i < equipmentRows; i++)
            {
                await _wcs.Get<IequipmentService>().Add(new equipmentAddModel { equipmentNo = eq, equipmentStatus = status });
            }
            // The address row uses flag F and the name <no>_F, the same flag Insert writes to, and
            // points at DB1.4 with the given type and length.
            await _wcs.Get<IstationdetailService>().Add(new stationdetailAddModel { stationNo = no, flagName = "F", stationName = no + "_F", stationAddress = "DB1.4", stationType = type, stationLength = length, equipmentNo = eq });
            return (no, eq);
        }

        // null when stored, else the refusal message
        private async Task<string> Insert(string no, string value)
        {
            // Always writes to flag F of the given station number.
            var result = await _wcs.Get<IplcdatainsertService>().PLCDataInsert(new plcdatainsertAddValueModel { stationNo = no, flagName = "F", value = value });
            return result.Successful ? null : result.Msg;
        }

        [Fact]
        public async Task Plc_data_maintenance_deletes_for_good()
        {
            var data = _wcs.Get<IplcdataService>();
            var no = WcsFixture.Uid("PD");
            Assert.True((await data.Add(new plcdataAddModel { stationNo = no, readData = "r1" })).Successful);
            // Asks for a page of 100000 rows so the new row is expected to be on it.
            var row = Assert.Single(WcsFixture.Rows<plcdataEntity>(await data.Query(new plcdataQueryModel { Size = 100000 })), r => r.stationNo == no);
            var edit = (IResultModel<plcdataUpdateModel>)await data.Edit(row.Id);
            edit.Data.readData = "r2";
            Assert.True((await data.Update(edit.Data)).Successful);
            using var con = _wcs.Connection();
            Assert.Equal("r2", con.ExecuteScalar<string>("SELECT readData FROM plcdata WHERE Id = @Id", new { row.Id }));

            Assert.True((await data.Delete(row.Id)).Successful);
            Assert.False((await data.Edit(row.Id)).Successful);
            // A zero count after delete shows plcdata rows are removed outright.
            Assert.Equal(0, con.ExecuteScalar<int>("SELECT count(*) FROM plcdata WHERE Id = @Id", new { row.Id }));
        }

        [Fact]
        public async Task InsertData_adds_a_row_for_a_new_station_and_updates_it_after()
        {
            var data = _wcs.Get<IplcdataService>();
            var station = new stationEntity { stationNo = WcsFixture.Uid("PD"), stationName = "S", stationEquipment = "EQ1" };
            // PackageType values are given by number, cast from 1 and 2.
            Assert.True((await data.InsertData(new insertPlCData { stationEntity = station, result = (PackageType)1, message = "m1", readData = "d1" })).Successful);
            using var con = _wcs.Connection();
            var first = con.QuerySingle<plcdataEntity>("SELECT * FROM plcdata WHERE stationNo = @stationNo", new { station.stationNo });
            // The first call inserts a row, copies the station's name and equipment, and leaves
            // ModifiedTime unset.
            Assert.Equal(("S", "EQ1", (PackageType?)1, "m1", "d1", false), (first.stationName, first.equipmentNo, first.readResult, first.readMessage, first.readData, first.ModifiedTime.HasValue));

            station.stationEquipment = "EQ2";
            Assert.True((await data.InsertData(new insertPlCData { stationEntity = station, result = (PackageType)2, message = "m2", readData = "d2" })).Successful);
            var row = con.QuerySingle<plcdataEntity>("SELECT * FROM plcdata WHERE stationNo = @stationNo", new { station.stationNo });
            // The second call keeps the same Id and sets ModifiedTime, so the station's row is
            // updated rather than a new one added.
            Assert.Equal((first.Id, "EQ2", (PackageType?)2, "m2", "d2", true), (row.Id, row.equipmentNo, row.readResult, row.readMessage, row.readData, row.ModifiedTime.HasValue));
        }

        [Fact]
        public async Task Plc_value_maintenance_deletes_for_good()
        {
            var values = _wcs.Get<IplcdatainsertService>();
            var no = WcsFixture.Uid("PV");
            Assert.True((await values.Add(new plcdatainsertAddModel { stationNo = no, value = "1" })).Successful);
            var row = Assert.Single(WcsFixture.Rows<plcdatainsertEntity>(await values.Query(new plcdatainsertQueryModel { Size = 100000 })), r => r.stationNo == no);
            var edit = (IResultModel<plcdatainsertUpdateModel>)await values.Edit(row.Id);
            edit.Data.value = "2";
            Assert.True((await values.Update(edit.Data)).Successful);
            using var con = _wcs.Connection();
            Assert.Equal("2", con.ExecuteScalar<string>("SELECT value FROM plcdatainsert WHERE Id = @Id", new { row.Id }));

            Assert.True((await values.Delete(row.Id)).Successful);
            Assert.False((await values.Edit(row.Id)).Successful);
            // plcdatainsert rows are also removed outright.
            Assert.Equal(0, con.ExecuteScalar<int>("SELECT count(*) FROM plcdatainsert WHERE Id = @Id", new { row.Id }));
        }

        [Fact]
        public async Task PLCDataInsert_stores_a_fitting_value_as_unprocessed()
        {
            // A DInt address of length 4, backed by one equipment row of status 1.
            var (no, eq) = await Address(PLCDataType.DInt, "4");
            Assert.Null(await Insert(no, "42"));
            // An empty value is accepted and stored as "0" for DInt, as the query below shows.
            Assert.Null(await Insert(no, ""));

            using var con = _wcs.Connection();
            var rows = con.Query<plcdatainsertEntity>("SELECT * FROM plcdatainsert WHERE stationNo = @no ORDER BY Id", new { no }).ToList();
            Assert.Equal(new[] { "42", "0" }, rows.Select(r => r.value));
            var r = rows[0];
            // The queued row copies name, flag, address, type, length and equipment from the
            // offset address configuration.
            Assert.Equal(($"{no}_F", "F", "DB1.4", PLCDataType.DInt, "4", eq), (r.stationName, r.flagName, r.stationAddress, r.stationType, r.stationLength, r.equipmentNo));
            Assert.Equal((PlcDataInsertStatus.未处理, PlcDataInsertResult.数据补充成功), (r.Status, r.Result));
            var flag = (await Address(PLCDataType.Bool, "1")).no;
            // For a Bool address an empty value is stored as "False".
            Assert.Null(await Insert(flag, ""));
            Assert.Equal("False", con.ExecuteScalar<string>("SELECT value FROM plcdatainsert WHERE stationNo = @flag", new { flag }));
        }

        [Fact]
        public async Task PLCDataInsert_refuses_a_missing_or_doubled_address_or_equipment_disabled_equipment_and_unfitting_values()
        {
            var missing = WcsFixture.Uid("PS");
            // No offset address was ever added for this number.
            Assert.Contains("无此地址", await Insert(missing, "1"));
            var (doubled, eq) = await Address(PLCDataType.DInt, "4");
            // Adds a second offset address with the same station number and name, making the
            // address ambiguous.
            await _wcs.Get<IstationdetailService>().Add(new stationdetailAddModel { stationNo = doubled, stationName = doubled + "_F", stationType = PLCDataType.DInt, equipmentNo = eq });
            Assert.Contains("有多个偏移量配置", await Insert(doubled, "1"));
            // An address whose equipment number has no equipment row.
            var noEquipment = (await Address(PLCDataType.DInt, "4", 0)).no;
            Assert.Contains("的相关配置", await Insert(noEquipment, "1"));
            var twoEquipment = (await Address(PLCDataType.DInt, "4", 2)).no;
            Assert.Contains("有多个配置", await Insert(twoEquipment, "1"));
            // The equipment row exists but carries Status.Invalid.
            var disabled = (await Address(PLCDataType.DInt, "4", 1, Status.Invalid)).no;
            Assert.Contains("被禁用", await Insert(disabled, "1"));

            var dint = (await Address(PLCDataType.DInt, "4")).no;
            // A fraction does not fit a DInt.
            Assert.StartsWith("写入值数据", await Insert(dint, "1.5"));
            var bytes = (await Address(PLCDataType.Bytes, "1")).no;
            // 256 is one more than a single byte can hold, so it does not fit a Bytes address of
            // length 1.
            Assert.StartsWith("写入值数据", await Insert(bytes, "256"));
            var text = (await Address(PLCDataType.CharArrays, "3")).no;
            // The refusal message names the data type and the value. "abcd" has 4 characters
            // against a CharArrays length of 3, while "abc" on the next line fits exactly.
            Assert.StartsWith($"写入值数据不符合要求!数据类型:{PLCDataType.CharArrays}写入值:abcd", await Insert(text, "abcd"));
            Assert.Null(await Insert(text, "abc"));

            using var con = _wcs.Connection();
            // ANY(@nos) takes the whole array as one PostgreSQL array parameter.
            var stored = con.Query<string>("SELECT stationNo FROM plcdatainsert WHERE stationNo = ANY(@nos)",
                new { nos = new[] { missing, doubled, noEquipment, twoEquipment, disabled, dint, bytes, text } });
            // Only the accepted "abc" write is stored, so no refused call left a row behind.
            Assert.Equal(new[] { text }, stored);
        }
    }
}
