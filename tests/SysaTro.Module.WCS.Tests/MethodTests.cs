/*
 * Tests the method-execution service, which keeps a methodexecute row per station for a reflected
 * method and writes runlog rows. Each test builds an unsaved station with a new number in area 7
 * and drives ImethodexecuteService with the MethodBase of one of this class's own tests. It then
 * reads back the methodexecute and runlog tables with Dapper. The stored method column is expected
 * to hold the declaring class name, MethodTests, not the test method's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using SysaTro.Module.WCS.Application.methodexecuteService;
using SysaTro.Module.WCS.Application.methodexecuteService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.methodexecute;
using SysaTro.Module.WCS.Domain.methodexecute.Models;
using SysaTro.Module.WCS.Domain.station;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class MethodTests
    {
        /// <summary>
        /// Every station in this class uses area 7, and Rows filters on it together with the
        /// station number.
        /// </summary>
        private const int Area = 7;

        /// <summary>
        /// The MethodBase passed to every service call; its declaring type, MethodTests, is what
        /// the tests expect to see stored.
        /// </summary>
        private static readonly MethodBase Method = typeof(MethodTests).GetMethod(nameof(MethodHeart_toggles_the_heartbeat_and_refuses_an_unknown_method));

        private readonly WcsFixture _wcs;
        private readonly ImethodexecuteService _methods;

        public MethodTests(WcsFixture wcs)
        {
            _wcs = wcs;
            _methods = wcs.Get<ImethodexecuteService>();
        }

        /// <summary>
        /// The station exists only in memory; the service is given the entity directly and no
        /// station row is saved.
        /// </summary>
        private static stationEntity Station() => new stationEntity { areaId = Area, stationNo = WcsFixture.Uid("MS") };

        private methodexecuteEntity[] Rows(stationEntity station)
        {
            using var con = _wcs.Connection();
            // Dapper binds @stationNo and @areaId from the station entity's properties of those
            // names.
            return con.Query<methodexecuteEntity>("SELECT * FROM methodexecute WHERE stationNo = @stationNo AND areaId = @areaId", station).AsList().ToArray();
        }

        private int RunLogs(stationEntity station)
        {
            using var con = _wcs.Connection();
            // Run logs are counted by station number only; area is not part of the filter.
            return con.ExecuteScalar<int>("SELECT count(*) FROM runlog WHERE stationNo = @stationNo", station);
        }

        [Fact]
        public async Task Method_execution_maintenance()
        {
            var station = Station();
            Assert.True((await _methods.Add(new methodexecuteAddModel { areaId = Area, stationNo = station.stationNo, method = "M", methodHeart = true })).Successful);
            // A page of int.MaxValue rows makes sure the new row is on the page returned.
            var rows = WcsFixture.Rows<methodexecuteEntity>(await _methods.Query(new methodexecuteQueryModel { Size = int.MaxValue }));
            var id = Assert.Single(rows, r => r.stationNo == station.stationNo).Id;

            var model = ((IResultModel<methodexecuteUpdateModel>)await _methods.Edit(id)).Data;
            Assert.Equal("M", model.method);
            model.message = "changed";
            Assert.True((await _methods.Update(model)).Successful);
            Assert.Equal("changed", Assert.Single(Rows(station)).message);

            // An empty Rows result after delete shows this is a hard delete.
            Assert.True((await _methods.Delete(id)).Successful);
            Assert.Empty(Rows(station));
            Assert.False((await _methods.Edit(id)).Successful);
            Assert.False((await _methods.Update(model)).Successful);
        }

        [Fact]
        public async Task LoadMethod_registers_the_stations_method_replacing_an_existing_one()
        {
            var station = Station();
            // A first load is expected to create one row with the heartbeat on and an empty
            // message.
            Assert.True((await _methods.LoadMethod(station, Method)).Successful);
            var first = Assert.Single(Rows(station));
            Assert.Equal(nameof(MethodTests), first.method);
            Assert.True(first.methodHeart);
            Assert.Equal("", first.message);

            // Dirties the row by direct SQL so the second load has something to reset.
            using (var con = _wcs.Connection()) con.Execute("UPDATE methodexecute SET message = 'old', methodHeart = false WHERE Id = @Id", first);
            Assert.True((await _methods.LoadMethod(station, Method)).Successful);
            var second = Assert.Single(Rows(station));
            // A new Id shows that the existing row is replaced by a fresh insert, not updated in
            // place, and message and heartbeat come back at their load-time values.
            Assert.NotEqual(first.Id, second.Id);
            Assert.Equal("", second.message);
            Assert.True(second.methodHeart);
        }

        [Fact]
        public async Task LoadMethodLs_registers_the_method_for_each_station()
        {
            var (known, fresh) = (Station(), Station());
            Assert.True((await _methods.LoadMethod(known, Method)).Successful);
            var old = Assert.Single(Rows(known));

            // The list mixes a station that already has a row with one that has none; the first
            // gets a replaced row and the second a new one.
            Assert.True((await _methods.LoadMethodLs(new List<stationEntity> { known, fresh }, Method)).Successful);
            Assert.NotEqual(old.Id, Assert.Single(Rows(known)).Id);
            Assert.Equal(nameof(MethodTests), Assert.Single(Rows(fresh)).method);
        }

        [Fact]
        public async Task MethodHeart_toggles_the_heartbeat_and_refuses_an_unknown_method()
        {
            var station = Station();
            await _methods.LoadMethod(station, Method);
            // Each MethodHeart call flips the stored heartbeat: true after load, then false, then
            // true again.
            Assert.True((await _methods.MethodHeart(station, Method)).Successful);
            Assert.False(Assert.Single(Rows(station)).methodHeart);
            Assert.True((await _methods.MethodHeart(station, Method)).Successful);
            Assert.True(Assert.Single(Rows(station)).methodHeart);

            // A method of LogTests stores a different class name, so no row matches and the call
            // is refused.
            Assert.False((await _methods.MethodHeart(station, typeof(LogTests).GetMethod(nameof(LogTests.Api_message_maintenance)))).Successful);
        }

        [Fact]
        public async Task InsertLog_updates_the_method_and_adds_a_run_log_only_when_the_message_changes()
        {
            var station = Station();
            await _methods.LoadMethod(station, Method);
            // Model field names are used as declared, excuteTime included.
            var log = new insertLogModel { stationEntity = station, method = Method, containerCode = "C-IL", result = Result.Success, msg = "first", excuteTime = 12 };

            Assert.True((await _methods.InsertLog(log)).Successful);
            var row = Assert.Single(Rows(station));
            // Writing a log clears the heartbeat and stores the message and execution time on the
            // method row.
            Assert.Equal(("first", false, 12), (row.message, row.methodHeart.Value, row.executeTime.Value));
            using var con = _wcs.Connection();
            var run = con.QuerySingle("SELECT * FROM runlog WHERE stationNo = @stationNo", station);
            // runlog is read as a dynamic row, so the lowercase keys follow how PostgreSQL folds
            // unquoted column names, and Result.Success is expected to be stored as 1.
            Assert.Equal((nameof(MethodTests), "C-IL", 1, "first", 12), ((string)run.method, (string)run.containercode, (int)run.success, (string)run.message, (int)run.executetime));

            Assert.True((await _methods.InsertLog(log)).Successful);
            // The same message again adds no run log but still leaves the heartbeat false.
            Assert.Equal(1, RunLogs(station));
            Assert.False(Assert.Single(Rows(station)).methodHeart);

            log.msg = "second";
            // A changed message adds a second run log and overwrites the method row's message.
            Assert.True((await _methods.InsertLog(log)).Successful);
            Assert.Equal(2, RunLogs(station));
            Assert.Equal("second", Assert.Single(Rows(station)).message);
        }

        [Fact]
        public async Task InsertLog_creates_the_method_row_when_missing()
        {
            var station = Station();
            // There is no LoadMethod first, so InsertLog must create the row; unlike a write to an
            // existing row, it comes out with the heartbeat on.
            Assert.True((await _methods.InsertLog(new insertLogModel { stationEntity = station, method = Method, msg = "new", excuteTime = 3 })).Successful);
            var row = Assert.Single(Rows(station));
            Assert.Equal((nameof(MethodTests), "new", true, 3), (row.method, row.message, row.methodHeart.Value, row.executeTime.Value));
            Assert.Equal(1, RunLogs(station));
        }
    }
}
