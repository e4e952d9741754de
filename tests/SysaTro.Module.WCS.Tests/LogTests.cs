/*
 * Runs the WCS log and record services against the database. Seven tests push one add, query,
 * edit, update and delete cycle through the generic Maintain helper, passing each service's
 * methods in as delegates. The other tests check that IapimessageService.DeleteLog purges old rows
 * from the six tables named in Logs. DeleteLog can run against the default provider or one built
 * from an altered config. Both helpers confirm results with raw SQL over a connection from the
 * shared WcsFixture, so table and column names here must match the schema.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using SysaTro.Module.WCS.Application.apimessageService;
using SysaTro.Module.WCS.Application.apimessageService.ViewModels;
using SysaTro.Module.WCS.Application.conveyortaskslogService;
using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.executetasksService;
using SysaTro.Module.WCS.Application.executetasksService.ViewModels;
using SysaTro.Module.WCS.Application.executetaskslogService;
using SysaTro.Module.WCS.Application.executetaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.requesttaskslogService;
using SysaTro.Module.WCS.Application.requesttaskslogService.ViewModels;
using SysaTro.Module.WCS.Application.runlogService;
using SysaTro.Module.WCS.Application.runlogService.ViewModels;
using SysaTro.Module.WCS.Application.stackertaskslogService;
using SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels;
using SysaTro.Module.WCS.Domain.apimessage;
using SysaTro.Module.WCS.Domain.apimessage.Models;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.executetasks;
using SysaTro.Module.WCS.Domain.executetasks.Models;
using SysaTro.Module.WCS.Domain.executetaskslog;
using SysaTro.Module.WCS.Domain.executetaskslog.Models;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.requesttaskslog.Models;
using SysaTro.Module.WCS.Domain.runlog;
using SysaTro.Module.WCS.Domain.runlog.Models;
using SysaTro.Module.WCS.Domain.stackertaskslog;
using SysaTro.Module.WCS.Domain.stackertaskslog.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    /// <summary>
    /// Puts the class in the xUnit collection named wcs, which the other test classes also use, so
    /// their tests do not run in parallel with these.
    /// </summary>
    [Collection("wcs")]
    public class LogTests
    {
        /// <summary>
        /// Table and key-column pairs that DeleteLog seeds and counts. The key columns are text.
        /// The order fixes the order of the six-element count arrays asserted below, and runlog is
        /// the one entry keyed by containerCode.
        /// </summary>
        private static readonly (string Table, string Column)[] Logs =
        {
            ("apimessage", "messageNo"), ("conveyortaskslog", "taskId"), ("executetasks", "taskId"),
            ("requesttaskslog", "taskId"), ("runlog", "containerCode"), ("stackertaskslog", "taskId"),
        };

        private readonly WcsFixture _wcs;

        public LogTests(WcsFixture wcs)
        {
            _wcs = wcs;
        }

        [Fact]
        public Task Conveyor_task_history_maintenance()
        {
            var s = _wcs.Get<IconveyortaskslogService>();
            // TRow is the entity, TEdit the update model and TId the Id type. The add delegate
            // writes the key into the column named first. Query asks for a page of int.MaxValue
            // rows so the new row is on the one page returned.
            return Maintain<conveyortaskslogEntity, conveyortaskslogUpdateModel, long>("taskId",
                k => s.Add(new conveyortaskslogAddModel { taskId = k, taskType = TaskType.送箱库 }),
                () => s.Query(new conveyortaskslogQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Stacker_task_history_maintenance()
        {
            var s = _wcs.Get<IstackertaskslogService>();
            return Maintain<stackertaskslogEntity, stackertaskslogUpdateModel, long>("taskId",
                k => s.Add(new stackertaskslogAddModel { taskId = k, areaId = 1 }),
                () => s.Query(new stackertaskslogQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Request_history_maintenance()
        {
            var s = _wcs.Get<IrequesttaskslogService>();
            return Maintain<requesttaskslogEntity, requesttaskslogUpdateModel, long>("taskId",
                k => s.Add(new requesttaskslogAddModel { taskId = k, taskType = TaskRequestType.stackerin }),
                () => s.Query(new requesttaskslogQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Execution_record_maintenance()
        {
            var s = _wcs.Get<IexecutetasksService>();
            return Maintain<executetasksEntity, executetasksUpdateModel, long>("taskId",
                k => s.Add(new executetasksAddModel { taskId = k, facilityType = FacilityType.Stacker }),
                () => s.Query(new executetasksQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Execution_record_history_maintenance()
        {
            var s = _wcs.Get<IexecutetaskslogService>();
            return Maintain<executetaskslogEntity, executetaskslogUpdateModel, long>("taskId",
                k => s.Add(new executetaskslogAddModel { taskId = k, facilityType = FacilityType.Stacker }),
                () => s.Query(new executetaskslogQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Run_log_maintenance_with_guid_ids()
        {
            var s = _wcs.Get<IrunlogService>();
            // The run log is keyed by its message column and has Guid ids, so this also covers the
            // non-long TId path of Maintain.
            return Maintain<runlogEntity, runlogUpdateModel, Guid>("message",
                k => s.Add(new runlogAddModel { message = k, success = Result.Success }),
                () => s.Query(new runlogQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public Task Api_message_maintenance()
        {
            var s = _wcs.Get<IapimessageService>();
            return Maintain<apimessageEntity, apimessageUpdateModel, long>("messageNo",
                k => s.Add(new apimessageAddModel { messageNo = k, resultCode = Result.Fail }),
                () => s.Query(new apimessageQueryModel { Size = int.MaxValue }), s.Edit, s.Update, s.Delete);
        }

        [Fact]
        public async Task DeleteLog_removes_rows_older_than_the_configured_days_from_the_six_log_tables()
        {
            // 89 and 91 days bracket the default retention of 90 days: the 89-day rows must
            // survive and the 91-day rows must go.
            await DeleteLog(_wcs.Services, 89, 91);
        }

        [Fact]
        public async Task DeleteLog_reads_the_day_count_from_the_config_and_defaults_to_90()
        {
            var shipped = _wcs.ShippedConfig();
            // Pins the exact text that the Replace calls below rewrite; without it, a changed
            // config would make them silently replace nothing.
            Assert.Contains("\"Url\": \"90\"", shipped);
            // With the value set to 5, the bracket moves to 4 days kept and 6 days gone.
            using (var five = _wcs.ServicesWith(shipped.Replace("\"Url\": \"90\"", "\"Url\": \"5\""))) await DeleteLog(five, 4, 6);
            // Renaming the "Log删除" key leaves no such section, and the test expects the 90-day
            // default.
            using (var absent = _wcs.ServicesWith(shipped.Replace("\"Log删除\"", "\"Other\""))) await DeleteLog(absent, 89, 91);
            // A non-numeric value is expected to fall back to 90 days as well.
            using (var text = _wcs.ServicesWith(shipped.Replace("\"Url\": \"90\"", "\"Url\": \"abc\""))) await DeleteLog(text, 89, 91);
        }

        private async Task DeleteLog(IServiceProvider services, int keptDays, int goneDays)
        {
            // One connection serves both seeding and counting, and it is disposed when the helper
            // returns.
            using var con = _wcs.Connection();
            // Inserts one row into each Logs table, all sharing a new key, with CreatedTime set
            // the given number of days in the past, and returns that key.
            string Seed(int days)
            {
                var key = WcsFixture.Uid("DL");
                foreach (var (table, column) in Logs)
                {
                    // Only runlog gets an explicit Id, generated in SQL by gen_random_uuid(); the
                    // other tables get no Id in the INSERT.
                    var id = table == "runlog" ? ("Id, ", "gen_random_uuid(), ") : ("", "");
                    // Table and column names come from the Logs constant and are interpolated; the
                    // key and time travel as Dapper parameters.
                    con.Execute($"INSERT INTO {table} ({id.Item1}{column}, CreatedTime) VALUES ({id.Item2}@key, @time)", new { key, time = DateTime.Now.AddDays(-days) });
                }
                return key;
            }
            // Counts rows carrying the key in each table, in Logs order, so index 0 is apimessage
            // and index 5 is stackertaskslog.
            int[] Counts(string key) => Logs.Select(l => con.ExecuteScalar<int>($"SELECT count(*) FROM {l.Table} WHERE {l.Column} = @key", new { key })).ToArray();

            var kept = Seed(keptDays);
            var gone = Seed(goneDays);
            // DeleteLog is resolved from the provider passed in, so the config variants in the
            // caller take effect.
            Assert.True((await services.GetRequiredService<IapimessageService>().DeleteLog()).Successful);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Counts(kept));
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, Counts(gone));
        }

        /// <summary>
        /// The steps run in this order: add by key, find the row's Id through query, rename the key
        /// through edit and update, delete, then confirm that edit, update and delete all fail on
        /// the removed Id.
        /// </summary>
        private async Task Maintain<TRow, TEdit, TId>(string column, Func<string, Task<IResultModel>> add, Func<Task<IResultModel>> query,
            Func<TId, Task<IResultModel>> edit, Func<TEdit, Task<IResultModel>> update, Func<TId, Task<IResultModel>> delete)
        {
            var key = WcsFixture.Uid("LG");
            // Derives the table name by cutting the "Entity" suffix off the type name, for example
            // conveyortaskslogEntity becomes conveyortaskslog.
            var table = typeof(TRow).Name[..^"Entity".Length];
            // Key properties are found by the exact, case-sensitive column name, on both the
            // entity and the update model.
            var rowKey = typeof(TRow).GetProperty(column);
            var editKey = typeof(TEdit).GetProperty(column);
            using var con = _wcs.Connection();

            Assert.True((await add(key)).Successful);
            var rows = WcsFixture.Rows<TRow>(await query());
            // Assert.Single fails unless exactly one queried row holds the key. The Id is read by
            // reflection and cast to TId, so TId must match the entity's Id type.
            var id = (TId)typeof(TRow).GetProperty("Id").GetValue(Assert.Single(rows, r => (string)rowKey.GetValue(r) == key));

            // Edit returns the update model wrapped in IResultModel<TEdit>; the cast fails if the
            // service wraps another type.
            var model = ((IResultModel<TEdit>)await edit(id)).Data;
            Assert.Equal(key, editKey.GetValue(model));
            // Appending "u" gives a value that differs from the key, so the SQL read below proves
            // Update wrote it.
            editKey.SetValue(model, key + "u");
            Assert.True((await update(model)).Successful);
            Assert.Equal(key + "u", con.ExecuteScalar<string>($"SELECT {column} FROM {table} WHERE Id = @id", new { id }));

            Assert.True((await delete(id)).Successful);
            // A zero count shows these log rows are removed outright rather than flagged.
            Assert.Equal(0, con.ExecuteScalar<int>($"SELECT count(*) FROM {table} WHERE Id = @id", new { id }));
            Assert.False((await edit(id)).Successful);
            Assert.False((await update(model)).Successful);
            Assert.False((await delete(id)).Successful);
        }
    }
}
