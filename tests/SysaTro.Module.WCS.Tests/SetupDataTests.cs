/*
 * Tests the setup data services for areas, stations, PLC flag types, offset addresses and
 * equipment, including which deletes are soft and which remove the row. Each test adds through its
 * service, finds the row through Query or Get, edits it with Edit and Update, and deletes it. It
 * then checks with Dapper whether the row remains with Deleted set or is gone. Offset address
 * tests compare rows through Details, which flattens each live stationdetail row into a
 * pipe-separated string and sorts the strings ordinally, so expected arrays are written in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using SysaTro.Module.WCS.Application.areaService;
using SysaTro.Module.WCS.Application.areaService.ViewModels;
using SysaTro.Module.WCS.Application.equipmentService;
using SysaTro.Module.WCS.Application.equipmentService.ViewModels;
using SysaTro.Module.WCS.Application.stationdetailService;
using SysaTro.Module.WCS.Application.stationdetailService.ViewModels;
using SysaTro.Module.WCS.Application.stationplctypeService;
using SysaTro.Module.WCS.Application.stationplctypeService.ViewModels;
using SysaTro.Module.WCS.Application.stationService;
using SysaTro.Module.WCS.Application.stationService.ViewModels;
using SysaTro.Module.WCS.Domain.area;
using SysaTro.Module.WCS.Domain.area.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.equipment;
using SysaTro.Module.WCS.Domain.equipment.Models;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.station.Models;
using SysaTro.Module.WCS.Domain.stationdetail;
using SysaTro.Module.WCS.Domain.stationdetail.Models;
using SysaTro.Module.WCS.Domain.stationplctype;
using SysaTro.Module.WCS.Domain.stationplctype.Models;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class SetupDataTests
    {
        private readonly WcsFixture _wcs;

        public SetupDataTests(WcsFixture wcs)
        {
            _wcs = wcs;
        }

        /// <summary>
        /// The where clause is appended as raw SQL after Deleted = false, so soft-deleted rows
        /// never appear. Fields run stationNo, stationName, stationDesc, stationAddress,
        /// stationType, stationLength, equipmentNo, and a null field prints as empty.
        /// </summary>
        private string[] Details(string where, object args)
        {
            using var con = _wcs.Connection();
            // Ordinal sorting compares character by character, so "P10" sorts before "P8" because
            // '1' is less than '8'.
            return con.Query<stationdetailEntity>("SELECT * FROM stationdetail WHERE Deleted = false AND " + where, args)
                .Select(r => $"{r.stationNo}|{r.stationName}|{r.stationDesc}|{r.stationAddress}|{r.stationType}|{r.stationLength}|{r.equipmentNo}")
                .OrderBy(r => r, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public async Task Area_maintenance_refuses_a_duplicate_code_and_deletes_softly()
        {
            var areas = _wcs.Get<IareaService>();
            Assert.True((await areas.Add(new areaAddModel { areaCode = "AREA-M", areaName = "Area M" })).Successful);
            // A second area with the same code is refused.
            Assert.False((await areas.Add(new areaAddModel { areaCode = "AREA-M", areaName = "Again" })).Successful);

            var rows = WcsFixture.Rows<areaEntity>(await areas.Query(new areaQueryModel()));
            var area = Assert.Single(rows, a => a.areaCode == "AREA-M");
            // Area Ids are cast to int because Edit, Get and Delete take an int.
            var edit = (IResultModel<areaUpdateModel>)await areas.Edit((int)area.Id);
            Assert.Equal("Area M", edit.Data.areaName);

            Assert.True((await areas.Add(new areaAddModel { areaCode = "AREA-N", areaName = "Area N" })).Successful);
            edit.Data.areaCode = "AREA-N";
            // Changing the code to one another area already holds is refused as well; restoring
            // "AREA-M" then lets the name change through.
            Assert.False((await areas.Update(edit.Data)).Successful);
            edit.Data.areaCode = "AREA-M";
            edit.Data.areaName = "Area M2";
            Assert.True((await areas.Update(edit.Data)).Successful);
            Assert.Equal("Area M2", ((IResultModel<areaEntity>)await areas.Get((int)area.Id)).Data.areaName);
            // Get with Id 0 still reports success.
            Assert.True((await areas.Get(0)).Successful);

            Assert.True((await areas.Delete((int)area.Id)).Successful);
            Assert.False((await areas.Get((int)area.Id)).Successful);
            Assert.False((await areas.Edit((int)area.Id)).Successful);
            using var con = _wcs.Connection();
            // After delete, Get and Edit fail, but the row is still in the table with Deleted set.
            Assert.True(con.ExecuteScalar<bool>("SELECT Deleted FROM area WHERE Id = @Id", new { area.Id }));
        }

        [Fact]
        public async Task Station_maintenance_deletes_softly_and_gets_by_number()
        {
            var stations = _wcs.Get<IstationService>();
            var no = WcsFixture.Uid("ST");
            Assert.True((await stations.Add(new stationAddModel { stationNo = no, stationName = "S1", stationType = FacilityType.输送线 })).Successful);
            // Query filters on the station number, so exactly one row is expected.
            var station = Assert.Single(WcsFixture.Rows<stationEntity>(await stations.Query(new stationQueryModel { stationNo = no })));
            var edit = (IResultModel<stationUpdateModel>)await stations.Edit(station.Id);
            Assert.Equal("S1", edit.Data.stationName);

            edit.Data.stationName = "S2";
            Assert.True((await stations.Update(edit.Data)).Successful);
            var got = ((IResultModel<stationEntity>)await stations.Get(no)).Data;
            Assert.Equal(("S2", FacilityType.输送线), (got.stationName, got.stationType));
            // Get with an empty station number still reports success.
            Assert.True((await stations.Get("")).Successful);

            Assert.True((await stations.Delete(station.Id)).Successful);
            Assert.False((await stations.Get(no)).Successful);
            Assert.False((await stations.Edit(station.Id)).Successful);
            using var con = _wcs.Connection();
            // Stations are soft-deleted: the row stays with Deleted true.
            Assert.True(con.ExecuteScalar<bool>("SELECT Deleted FROM station WHERE Id = @Id", new { station.Id }));
        }

        [Fact]
        public async Task Plc_flag_type_maintenance_deletes_for_good()
        {
            var types = _wcs.Get<IstationplctypeService>();
            var flag = WcsFixture.Uid("F");
            Assert.True((await types.Add(new stationplctypeAddModel { flagName = flag, stationDesc = "d1" })).Successful);
            // A page of 100000 rows is assumed to hold the new flag type.
            var type = Assert.Single(WcsFixture.Rows<stationplctypeEntity>(await types.Query(new stationplctypeQueryModel { Size = 100000 })), t => t.flagName == flag);
            var edit = (IResultModel<stationplctypeUpdateModel>)await types.Edit(type.Id);
            edit.Data.stationDesc = "d2";
            Assert.True((await types.Update(edit.Data)).Successful);
            using var con = _wcs.Connection();
            Assert.Equal("d2", con.ExecuteScalar<string>("SELECT stationDesc FROM stationplctype WHERE Id = @Id", new { type.Id }));

            Assert.True((await types.Delete(type.Id)).Successful);
            Assert.False((await types.Edit(type.Id)).Successful);
            // Flag types are removed outright; the count drops to zero.
            Assert.Equal(0, con.ExecuteScalar<int>("SELECT count(*) FROM stationplctype WHERE Id = @Id", new { type.Id }));
        }

        [Fact]
        public async Task Offset_address_maintenance_deletes_softly()
        {
            var details = _wcs.Get<IstationdetailService>();
            var no = WcsFixture.Uid("SD");
            // No length and no equipment are given, so both fields stay empty in the Details
            // string below.
            Assert.True((await details.Add(new stationdetailAddModel { stationNo = no, flagName = "F", stationName = no + "_F", stationAddress = "DB1.0", stationType = PLCDataType.Bool })).Successful);
            var detail = Assert.Single(WcsFixture.Rows<stationdetailEntity>(await details.Query(new stationdetailQueryModel { Size = 100000 })), d => d.stationNo == no);
            var edit = (IResultModel<stationdetailUpdateModel>)await details.Edit(detail.Id);
            edit.Data.stationAddress = "DB1.2";
            Assert.True((await details.Update(edit.Data)).Successful);
            // The empty fields between the pipes are stationDesc, stationLength and equipmentNo.
            Assert.Equal(new[] { $"{no}|{no}_F||DB1.2|{PLCDataType.Bool}||" }, Details("stationNo = @no", new { no }));

            Assert.True((await details.Delete(detail.Id)).Successful);
            Assert.False((await details.Edit(detail.Id)).Successful);
            using var con = _wcs.Connection();
            Assert.True(con.ExecuteScalar<bool>("SELECT Deleted FROM stationdetail WHERE Id = @Id", new { detail.Id }));
        }

        [Fact]
        public async Task AddStationAddress_generates_the_rows_and_registers_the_flag_once()
        {
            var details = _wcs.Get<IstationdetailService>();
            var (p, flag) = (WcsFixture.Uid("P"), WcsFixture.Uid("F"));
            // Worked example: stationNo 8 with quantity 3 makes stations <p>8, <p>9 and <p>10.
            // Addresses start at 2 and grow by 4: DB5.2, DB5.6, DB5.10. Real takes length 4
            // without addressLength, names are <number>_<flag>, and descriptions are
            // <number>(speed).
            Assert.True((await details.AddStationAddress(new stationdetailAddressAddModel { stationPrefix = p, stationNo = 8, stationQty = 3, flagName = flag, stationDesc = "speed", stationAddress = "DB5", addressStart = 2, addressGain = 4, addressType = PLCDataType.Real, equipmentNo = "EQ1" })).Successful);
            // A String address needs addressLength, here 16. With addressStart omitted the address
            // is DB6.0, and with no equipment the last field is empty.
            Assert.True((await details.AddStationAddress(new stationdetailAddressAddModel { stationPrefix = p, stationNo = 20, stationQty = 1, flagName = flag, stationDesc = "other", stationAddress = "DB6", addressType = PLCDataType.String, addressLength = "16" })).Successful);

            // Listed in ordinal order: <p>10, <p>20, <p>8, <p>9.
            Assert.Equal(new[]
            {
                $"{p}10|{p}10_{flag}|{p}10(speed)|DB5.10|{PLCDataType.Real}|4|EQ1",
                $"{p}20|{p}20_{flag}|{p}20(other)|DB6.0|{PLCDataType.String}|16|",
                $"{p}8|{p}8_{flag}|{p}8(speed)|DB5.2|{PLCDataType.Real}|4|EQ1",
                $"{p}9|{p}9_{flag}|{p}9(speed)|DB5.6|{PLCDataType.Real}|4|EQ1",
            }, Details("stationNo LIKE @p", new { p = p + "%" }));
            var q = WcsFixture.Uid("L");
            foreach (var type in new[] { PLCDataType.Int, PLCDataType.DWord })
            {
                // The type name goes into the prefix so each type gets its own station, and no
                // addressLength is given, so the length comes from the type.
                Assert.True((await details.AddStationAddress(new stationdetailAddressAddModel { stationPrefix = q + type, stationNo = 1, stationQty = 1, flagName = flag, stationDesc = "len", stationAddress = "DB7", addressType = type })).Successful);
            }
            // Keeps only the type and length fields; Int is expected to get length 2 and DWord
            // length 4.
            Assert.Equal(new[] { $"{PLCDataType.Int}|2", $"{PLCDataType.DWord}|4" }, Details("stationNo LIKE @q", new { q = q + "%" }).Select(d => string.Join("|", d.Split('|')[4..6])));
            using var con = _wcs.Connection();
            // Both calls used the same flag but only one flag type row exists, holding the first
            // description, "speed".
            Assert.Equal("speed", con.ExecuteScalar<string>("SELECT string_agg(stationDesc, ',') FROM stationplctype WHERE flagName = @flag", new { flag }));
        }

        [Fact]
        public async Task AddStationAddress_refuses_no_quantity_a_bad_length_or_type_and_existing_names()
        {
            var details = _wcs.Get<IstationdetailService>();
            var p = WcsFixture.Uid("P");
            // Builds a request for flag F at DB1 on stations starting at <p><no>, with a given
            // quantity, type and optional length.
            stationdetailAddressAddModel Model(int no, int qty, PLCDataType? type, string length = null) =>
                new() { stationPrefix = p, stationNo = no, stationQty = qty, flagName = "F", stationDesc = "d", stationAddress = "DB1", addressType = type, addressLength = length };
            // Creates <p>1 and <p>2, the only rows this test should leave.
            Assert.True((await details.AddStationAddress(Model(1, 2, PLCDataType.Bool))).Successful);

            // A quantity of 0 is refused, with a message containing "数量".
            Assert.Contains("数量", (await details.AddStationAddress(Model(5, 0, PLCDataType.Bool))).Msg);
            // A String type without a length is refused.
            Assert.False((await details.AddStationAddress(Model(5, 1, PLCDataType.String))).Successful);
            // A non-numeric length such as "1a" is refused.
            Assert.False((await details.AddStationAddress(Model(5, 1, PLCDataType.CharArrays, "1a"))).Successful);
            // A missing type is refused.
            Assert.False((await details.AddStationAddress(Model(5, 1, null))).Successful);
            // Stations 0 and 1 are requested, and <p>1 already exists, so the whole request is
            // refused and <p>0 is not created either.
            Assert.Contains("已存在", (await details.AddStationAddress(Model(0, 2, PLCDataType.Bool))).Msg);
            // Only <p>1 and <p>2 remain, showing that none of the refused requests wrote a row.
            Assert.Equal(new[] { p + "1", p + "2" }, Details("stationNo LIKE @p", new { p = p + "%" }).Select(d => d.Split('|')[0]));
        }

        [Fact]
        public async Task CopyStationAddress_copies_every_flag_and_refuses_an_unknown_station_or_existing_names()
        {
            var details = _wcs.Get<IstationdetailService>();
            var (p, to) = (WcsFixture.Uid("C_"), WcsFixture.Uid("N"));
            foreach (var (flag, type) in new[] { ("Run", PLCDataType.Bool), ("Code", PLCDataType.CharArrays) })
            {
                // Both flags sit at DB9.8 on station <p>1. The Bool row comes out with length 1
                // despite addressLength "12", which only the CharArrays row keeps.
                Assert.True((await details.AddStationAddress(new stationdetailAddressAddModel { stationPrefix = p, stationNo = 1, stationQty = 1, flagName = flag, stationDesc = flag + " desc", stationAddress = "DB9", addressStart = 8, addressType = type, addressLength = "12", equipmentNo = "EQ1" })).Successful);
            }
            // a row of plain Add: a name without underscore and no description
            Assert.True((await details.Add(new stationdetailAddModel { stationNo = p + "1", flagName = "Old_Flag", stationName = "plain", stationAddress = "DB9.9", stationType = PLCDataType.Bool, stationLength = "1" })).Successful);
            // Copies every live address of <p>1 to a new station number and replaces the equipment
            // with EQ2.
            var copy = new stationdetailAddressCopyModel { stationNo = p + "1", StationNoNew = to, equipmentNo = "EQ2" };
            Assert.True((await details.CopyStationAddress(copy)).Successful);
            // Each copied name is rebuilt as <new number>_<flag>, and a description becomes <new
            // number>(<flag desc>) where the source had one. The plain row has no description, so
            // its copy stays empty. Address, type and length are kept as they were.
            var copied = new[]
            {
                $"{to}|{to}_Code|{to}(Code desc)|DB9.8|{PLCDataType.CharArrays}|12|EQ2",
                $"{to}|{to}_Old_Flag||DB9.9|{PLCDataType.Bool}|1|EQ2",
                $"{to}|{to}_Run|{to}(Run desc)|DB9.8|{PLCDataType.Bool}|1|EQ2",
            };
            Assert.Equal(copied, Details("stationNo = @to", new { to }));

            // Copying again is refused because the target names now exist.
            Assert.False((await details.CopyStationAddress(copy)).Successful);
            // A source station with no addresses is refused.
            Assert.False((await details.CopyStationAddress(new stationdetailAddressCopyModel { stationNo = WcsFixture.Uid("X"), StationNoNew = WcsFixture.Uid("N") })).Successful);
            // Neither refused copy changed the copied rows.
            Assert.Equal(copied, Details("stationNo = @to", new { to }));
        }

        [Fact]
        public async Task Equipment_delete_refuses_equipment_a_station_or_an_offset_address_uses_else_deletes_softly()
        {
            var equipment = _wcs.Get<IequipmentService>();
            var stations = _wcs.Get<IstationService>();
            var details = _wcs.Get<IstationdetailService>();
            var no = WcsFixture.Uid("EQ");
            Assert.True((await equipment.Add(new equipmentAddModel { equipmentNo = no, equipmentDesc = "E1" })).Successful);
            var eq = Assert.Single(WcsFixture.Rows<equipmentEntity>(await equipment.Query(new equipmentQueryModel { equipmentNo = no })));
            var edit = (IResultModel<equipmentUpdateModel>)await equipment.Edit(eq.Id);
            edit.Data.equipmentDesc = "E2";
            Assert.True((await equipment.Update(edit.Data)).Successful);
            Assert.Equal("E2", ((IResultModel<equipmentEntity>)await equipment.Get(no)).Data.equipmentDesc);
            // Get with an empty equipment number still reports success.
            Assert.True((await equipment.Get("")).Successful);

            // A station whose stationEquipment names this equipment blocks its delete.
            await stations.Add(new stationAddModel { stationNo = no, stationEquipment = no });
            Assert.False((await equipment.Delete(eq.Id)).Successful);
            // Removing the station, which is a soft delete, clears that block; the offset address
            // added next blocks the delete again through its equipmentNo.
            await stations.Delete(Assert.Single(WcsFixture.Rows<stationEntity>(await stations.Query(new stationQueryModel { stationNo = no }))).Id);
            await details.Add(new stationdetailAddModel { stationNo = no, stationName = no + "_F", equipmentNo = no });
            Assert.False((await equipment.Delete(eq.Id)).Successful);
            using var con = _wcs.Connection();
            // With the offset address deleted as well, nothing uses the equipment any more.
            await details.Delete(con.ExecuteScalar<long>("SELECT Id FROM stationdetail WHERE stationNo = @no", new { no }));

            Assert.True((await equipment.Delete(eq.Id)).Successful);
            Assert.False((await equipment.Get(no)).Successful);
            // A second delete of the same equipment is refused, and the row remains with Deleted
            // true.
            Assert.False((await equipment.Delete(eq.Id)).Successful);
            Assert.True(con.ExecuteScalar<bool>("SELECT Deleted FROM equipment WHERE Id = @Id", new { eq.Id }));
        }

        [Fact]
        public async Task UpdateConnectStatusStatus_stores_the_state_of_known_equipment()
        {
            var equipment = _wcs.Get<IequipmentService>();
            var no = WcsFixture.Uid("EQ");
            await equipment.Add(new equipmentAddModel { equipmentNo = no });
            var id = ((IResultModel<equipmentEntity>)await equipment.Get(no)).Data.Id;
            // Stores connection type 1 and its message on the equipment row.
            Assert.True((await equipment.UpdateConnectStatusStatus(new connectStatusUpdateModel { Id = id, equipmentConnectType = (equipmentConnectType)1, connectMsg = "online" })).Successful);
            using var con = _wcs.Connection();
            var row = con.QuerySingle<equipmentEntity>("SELECT * FROM equipment WHERE Id = @id", new { id });
            // The update also sets ModifiedTime.
            Assert.Equal(((equipmentConnectType?)1, "online", true), (row.connectStatus, row.connectMsg, row.ModifiedTime.HasValue));

            // An Id of -1 matches no equipment and is refused.
            Assert.False((await equipment.UpdateConnectStatusStatus(new connectStatusUpdateModel { Id = -1, connectMsg = "x" })).Successful);
        }
    }
}
