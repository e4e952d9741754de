using System;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using SysaTro.Module.WCS.Application.requesttasksService;
using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Application.stackertasksService;
using SysaTro.Module.WCS.Application.stackertasksService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.stackertasks;
using SysaTro.Module.WCS.Domain.stackertasks.Models;
using SysaTro.Module.WCS.Domain.stackertaskslog;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Infrastructure;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    /// <summary>
    /// Membership in the "wcs" collection gives every test here the same WcsFixture instance, and
    /// with it one database and one service provider.
    /// </summary>
    [Collection("wcs")]
    public class StackerTaskTests
    {
        private readonly WcsFixture _wcs;
        private readonly IstackertasksService _tasks;

        public StackerTaskTests(WcsFixture wcs)
        {
            _wcs = wcs;
            _tasks = wcs.Get<IstackertasksService>();
        }

        /// <summary>
        /// Opens a new connection for each query and disposes it afterwards, so each read sees the
        /// table as the service has left it at that moment.
        /// </summary>
        private T Scalar<T>(string sql, object args)
        {
            using var con = _wcs.Connection();
            return con.ExecuteScalar<T>(sql, args);
        }

        /// <summary>
        /// Yields 0 when no stacker task has that taskId, because ExecuteScalar maps a missing row
        /// to the default of long; tests use Equal(0, Id(...)) to prove a task has left the live
        /// table.
        /// </summary>
        private long Id(string taskId) => Scalar<long>("SELECT Id FROM stackertasks WHERE taskId = @taskId", new { taskId });

        /// <summary>
        /// Creates a request task with a fresh id and fails the test at once if the service rejects
        /// it, so callers can link stacker tasks to it through refTaskId.
        /// </summary>
        private async Task<string> Request()
        {
            var taskId = WcsFixture.Uid("R");
            Assert.True((await _wcs.Get<IrequesttasksService>().Add(new requesttasksAddModel { taskId = taskId })).Successful);
            return taskId;
        }

        /// <summary>
        /// A table name can't be bound as a parameter, so it is interpolated; tests pass
        /// requesttasks, requesttaskslog or stackertaskslog to see where a row now lives.
        /// </summary>
        private int RequestRows(string taskId, string table = "requesttasks") => Scalar<int>($"SELECT count(*) FROM {table} WHERE taskId = @taskId", new { taskId });

        /// <summary>
        /// Returns the facilityTaskState of each execution record for the task in Id order, so the
        /// last element is the newest step of its history.
        /// </summary>
        private int[] Executions(string taskId)
        {
            using var con = _wcs.Connection();
            return con.Query<int>("SELECT facilityTaskState FROM executetasks WHERE taskId = @taskId ORDER BY Id", new { taskId }).ToArray();
        }

        /// <summary>
        /// Mimics a WMS issue call with taskState "1"; the container code is "C" plus the task id
        /// so it differs per task, and the fixed positions 1-2-3 and 4-5-6 are what later
        /// assertions split into digits.
        /// </summary>
        private Task<IResultModel> Issue(string taskId, string refTaskId = null, TaskType type = TaskType.来料请求) =>
            _tasks.responseStackerTasks(new responseStackerTasks
            {
                taskState = "1", taskId = taskId, refTaskId = refTaskId, containerCode = "C" + taskId, wareHouse = 1,
                channelCode = "CH1", taskType = type, posCode = "1-2-3", targetPos = "4-5-6"
            });

        /// <summary>
        /// Looks the row Id up by taskId at call time, so it only works after Issue; srmTaskId
        /// becomes the facility task id that a later report quotes.
        /// </summary>
        private Task<IResultModel> Send(string taskId, string srmTaskId) =>
            _tasks.stackerTasksSend(new taskSendPLC { id = Id(taskId), taskId = srmTaskId, SrmNo = "SRM1" });

        /// <summary>
        /// Covers the manual path: add, query, edit, update, mark as exception, delete. The mark
        /// succeeds only once per task and fails for an unknown Id; deletion moves both the task
        /// and its linked request into the log tables with one execution record.
        /// </summary>
        [Fact]
        public async Task Maintenance_marks_once_and_deletes_the_task_and_its_request_to_history()
        {
            var reqId = await Request();
            var taskId = WcsFixture.Uid("S");
            Assert.True((await _tasks.Add(new stackertasksAddModel { taskId = taskId, refTaskId = reqId, posCode = "1-2-3", targetPos = "4-5-6" })).Successful);
            var id = Id(taskId);
            var live = WcsFixture.Rows<stackertasksEntity>(await _tasks.Query(new stackertasksQueryModel { Size = 1000 }));
            Assert.Contains(live, t => t.taskId == taskId);

            // Edit returns the current row as an update model, which is changed here and handed
            // back to Update and then to Exception.
            var edit = ((IResultModel<stackertasksUpdateModel>)await _tasks.Edit(id)).Data;
            edit.define1 = "d1";
            Assert.True((await _tasks.Update(edit)).Successful);
            Assert.Equal("d1", Scalar<string>("SELECT define1 FROM stackertasks WHERE Id = @id", new { id }));
            Assert.True((await _tasks.Exception(edit)).Successful);
            // A second mark on the same task is expected to fail, so the flag acts as a one-time
            // switch.
            Assert.False((await _tasks.Exception(edit)).Successful);
            Assert.False((await _tasks.Exception(new stackertasksUpdateModel { Id = -1 })).Successful);
            Assert.Equal("Exception", Scalar<string>("SELECT exceptionFlag FROM stackertasks WHERE Id = @id", new { id }));

            Assert.True((await _tasks.Delete(id)).Successful);
            Assert.False((await _tasks.Edit(id)).Successful);
            Assert.False((await _tasks.Delete(id)).Successful);
            // With IsFinished set, Query must return stackertaskslogEntity rows, since the cast
            // inside Rows would throw for any other row type.
            var history = WcsFixture.Rows<stackertaskslogEntity>(await _tasks.Query(new stackertasksQueryModel { IsFinished = true, Size = 1000 }));
            Assert.Equal(FacilityTaskState.取消, Assert.Single(history, t => t.taskId == taskId).facilityTaskState);
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.人工取消任务 }, Executions(taskId));
            // The station string is posCode itself, then the digits of posCode and targetPos
            // without dashes: "1-2-3" gives source 1, 2, 3 and "4-5-6" gives target 4, 5, 6,
            // concatenated as "123" and "456".
            Assert.Equal("1-2-3/123/456", Scalar<string>(
                "SELECT currentStation||'/'||sourceRow||sourceColumn||sourceLayer||'/'||targetRow||targetColumn||targetLayer FROM executetasks WHERE taskId = @taskId", new { taskId }));
            Assert.Equal(0, RequestRows(reqId));
            Assert.Equal(1, RequestRows(reqId, "requesttaskslog"));
        }

        /// <summary>
        /// A task may be issued only once per taskId and once per container code. A WMS state call
        /// is honoured only after the task is marked as exception, and then it moves the task to
        /// the log with its own final state and execution entry.
        /// </summary>
        [Fact]
        public async Task Wms_issues_tasks_and_cancels_or_completes_only_those_marked_as_exception()
        {
            var reqId = await Request();
            var cancelled = WcsFixture.Uid("S");
            var completed = WcsFixture.Uid("S");
            Assert.True((await Issue(cancelled, reqId)).Successful);
            // Checks what Issue stored: facilityTaskState 1, the channel in whsChannel, and
            // wareHouse 1 as areaId.
            Assert.Equal("1/CH1/1", Scalar<string>("SELECT facilityTaskState||'/'||whsChannel||'/'||areaId FROM stackertasks WHERE taskId = @cancelled", new { cancelled }));
            // Reissuing the same taskId fails, and so does a new taskId whose container code is
            // already in use.
            Assert.False((await Issue(cancelled)).Successful);
            Assert.False((await _tasks.responseStackerTasks(new responseStackerTasks { taskState = "1", taskId = WcsFixture.Uid("S"), containerCode = "C" + cancelled })).Successful);
            Assert.True((await Issue(completed)).Successful);
            // An unrecognised taskState such as "9" is rejected even for an existing task.
            Assert.False((await _tasks.responseStackerTasks(new responseStackerTasks { taskState = "9", taskId = completed })).Successful);

            foreach (var (taskId, state) in new[] { (cancelled, "2"), (completed, "3") })
            {
                var call = new responseStackerTasks { taskState = state, taskId = taskId };
                // Before the exception mark the call fails; after it, it succeeds once, and the
                // repeat fails because the row is gone, which Id returning 0 confirms.
                Assert.False((await _tasks.responseStackerTasks(call)).Successful);
                Assert.True((await _tasks.Exception(new stackertasksUpdateModel { Id = Id(taskId) })).Successful);
                Assert.True((await _tasks.responseStackerTasks(call)).Successful);
                Assert.False((await _tasks.responseStackerTasks(call)).Successful);
                Assert.Equal(0, Id(taskId));
            }
            Assert.Equal((int)FacilityTaskState.已取消, Scalar<int>("SELECT facilityTaskState FROM stackertaskslog WHERE taskId = @cancelled", new { cancelled }));
            Assert.Equal((int)FacilityTaskState.已完成, Scalar<int>("SELECT facilityTaskState FROM stackertaskslog WHERE taskId = @completed", new { completed }));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.堆垛机任务取消 }, Executions(cancelled));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.堆垛机任务完成 }, Executions(completed));
            // Only the cancelled task carried reqId, so its single request row is the one expected
            // in requesttaskslog.
            Assert.Equal(0, RequestRows(reqId));
            Assert.Equal(1, RequestRows(reqId, "requesttaskslog"));
        }

        /// <summary>
        /// Sending records the stacker, facility task id, remark and an optional position override,
        /// and writes one execution record; a task already sent, or an unknown Id, is refused.
        /// </summary>
        [Fact]
        public async Task Send_queues_a_waiting_task_once_and_records_its_execution()
        {
            var taskId = WcsFixture.Uid("S");
            await Issue(taskId);
            var id = Id(taskId);
            // The unit of work is disposed with no commit call, and the asserts below expect the
            // send inside it to leave no trace: the state is still 待创建 and no execution exists.
            using (var uow = _wcs.Get<WCSDbContext>().NewUnitOfWork())
                Assert.True((await _tasks.stackerTasksSend(new taskSendPLC { id = id, taskId = "F0", SrmNo = "SRM0" }, uow)).Successful);
            Assert.Equal((int)FacilityTaskState.待创建, Scalar<int>("SELECT facilityTaskState FROM stackertasks WHERE Id = @id", new { id }));
            Assert.Empty(Executions(taskId));

            var srmTaskId = WcsFixture.Uid("F");
            // The third argument replaces posCode, so the row reads 7-8-9 and the execution's
            // source digits become 789 while the target stays 456.
            Assert.True((await _tasks.stackerTasksSend(new taskSendPLC { id = id, taskId = srmTaskId, SrmNo = "SRM1", Remark = "r" }, null, "7-8-9")).Successful);
            Assert.Equal($"2/SRM1/{srmTaskId}/r/7-8-9", Scalar<string>(
                "SELECT facilityTaskState||'/'||facilityEquipment||'/'||facilityTaskId||'/'||facilitytaskRemark||'/'||posCode FROM stackertasks WHERE Id = @id", new { id }));
            Assert.Equal("7-8-9/789/456", Scalar<string>(
                "SELECT currentStation||'/'||sourceRow||sourceColumn||sourceLayer||'/'||targetRow||targetColumn||targetLayer FROM executetasks WHERE taskId = @taskId", new { taskId }));
            // The same task can't be sent twice, and id -1 matches no row; neither attempt adds an
            // execution, so exactly one remains.
            Assert.False((await Send(taskId, WcsFixture.Uid("F"))).Successful);
            Assert.False((await _tasks.stackerTasksSend(new taskSendPLC { id = -1 })).Successful);
            Assert.Single(Executions(taskId));
        }

        [Fact]
        public async Task Priority_is_adjusted_only_while_waiting_and_only_a_sent_task_is_resent()
        {
            var taskId = WcsFixture.Uid("S");
            await Issue(taskId);
            var model = new stackertasksUpdateModel { Id = Id(taskId) };
            Assert.False((await _tasks.TaskResend(model)).Successful);
            Assert.True((await _tasks.AdjustPriority(model)).Successful);
            // AdjustPriority sets priorityLevel to 1000; the model itself supplies @Id because
            // Dapper binds its Id property.
            Assert.Equal(1000, Scalar<int>("SELECT priorityLevel FROM stackertasks WHERE Id = @Id", model));

            Assert.True((await Send(taskId, WcsFixture.Uid("F"))).Successful);
            Assert.True((await _tasks.Exception(model)).Successful);
            Assert.False((await _tasks.AdjustPriority(model)).Successful);
            Assert.True((await _tasks.TaskResend(model)).Successful);
            // In PostgreSQL, || yields NULL if any operand is NULL, so "1////" shows the state
            // reset to 1 and facilityTaskId, equipment, remark and exceptionFlag set to empty
            // strings rather than NULL.
            Assert.Equal("1////", Scalar<string>(
                "SELECT facilityTaskState||'/'||facilityTaskId||'/'||facilityEquipment||'/'||facilitytaskRemark||'/'||exceptionFlag FROM stackertasks WHERE Id = @Id", model));
            Assert.Equal((int)FacilityTaskExcuteState.人工重发任务, Executions(taskId).Last());
            // ORDER BY Id DESC LIMIT 1 picks the record the resend just wrote, whose
            // currentStation is expected to be an empty string.
            Assert.Equal("", Scalar<string>("SELECT currentStation FROM executetasks WHERE taskId = @taskId ORDER BY Id DESC LIMIT 1", new { taskId }));

            var missing = new stackertasksUpdateModel { Id = -1 };
            Assert.False((await _tasks.AdjustPriority(missing)).Successful);
            Assert.False((await _tasks.TaskResend(missing)).Successful);
        }

        /// <summary>
        /// A sent task is matched by its facility task id and channel. The report is posted to
        /// /wms/stackerTaskReport and logged in apimessage, and the task and its request are moved
        /// to history.
        /// </summary>
        [Fact]
        public async Task Report_moves_a_queued_task_and_its_request_to_history_and_reports_to_the_wms()
        {
            var reqId = await Request();
            var taskId = WcsFixture.Uid("S");
            var srmTaskId = WcsFixture.Uid("F");
            await Issue(taskId, reqId, TaskType.空托盘入库任务);
            await Send(taskId, srmTaskId);

            var result = await _tasks.reportStackerTasks(new reportStackerTaskServer { areaId = 1, taskId = srmTaskId, Channel = "CH1" });
            Assert.True(result.Successful, result.Msg);
            // Data joins the container code and targetPos with '&': container "C"+taskId and
            // target 4-5-6 give "C{taskId}&4-5-6".
            Assert.Equal($"C{taskId}&4-5-6", result.Data);
            Assert.Equal(0, Id(taskId));
            // In the log the task keeps 执行中, and the newest execution records station 4-5-6, the
            // target position.
            Assert.Equal((int)FacilityTaskState.执行中, Scalar<int>("SELECT facilityTaskState FROM stackertaskslog WHERE taskId = @taskId", new { taskId }));
            Assert.Equal((int)FacilityTaskExcuteState.智能仓库系统已接收, Executions(taskId).Last());
            Assert.Equal("4-5-6", Scalar<string>("SELECT currentStation FROM executetasks WHERE taskId = @taskId ORDER BY Id DESC LIMIT 1", new { taskId }));
            Assert.Equal(0, RequestRows(reqId));
            Assert.Equal(1, RequestRows(reqId, "requesttaskslog"));
            // The WMS body carries the WCS taskId as refTaskId, not the facility id that the
            // report quoted.
            Assert.Single(_wcs.WmsRequests("/wms/stackerTaskReport"), l => l.Contains($"\"refTaskId\":\"{taskId}\""));
            Assert.Equal(1, Scalar<int>("SELECT count(*) FROM apimessage WHERE messageName = '堆垛机任务上报' AND messageRequset LIKE @p", new { p = $"%{taskId}%" }));
        }

        /// <summary>
        /// A report fails with no match before sending, a channel mismatch after it, a config
        /// without the report interface, and an unreachable WMS. None of these changes the task,
        /// its log or its executions.
        /// </summary>
        [Fact]
        public async Task Report_fails_for_other_tasks_and_without_the_interface_or_the_wms_and_keeps_the_task()
        {
            var taskId = WcsFixture.Uid("S");
            var srmTaskId = WcsFixture.Uid("F");
            await Issue(taskId);
            var report = new reportStackerTaskServer { areaId = 1, taskId = srmTaskId, Channel = "CH1" };
            Assert.False((await _tasks.reportStackerTasks(report)).Successful);
            await Send(taskId, srmTaskId);
            Assert.False((await _tasks.reportStackerTasks(new reportStackerTaskServer { areaId = 1, taskId = srmTaskId, Channel = "CH2" })).Successful);

            // Builds a config from the shipped one by dropping each line that names the report
            // interface, so the service finds no such interface and answers with its own message.
            var noInterface = string.Join("\n", _wcs.ShippedConfig().Split('\n').Where(l => !l.Contains("堆垛机任务上报")));
            using (var services = _wcs.ServicesWith(noInterface))
                Assert.Equal("未配置堆垛机任务上报接口", (await services.GetRequiredService<IstackertasksService>().reportStackerTasks(report)).Msg);
            // Points the WMS URLs at a port taken from FreePort and released again, so the post
            // finds no listener; each ServicesWith provider is disposed at the end of its using.
            using (var services = _wcs.ServicesWith(_wcs.ShippedConfig().Replace($":{_wcs.WmsPort}/", $":{WcsFixture.FreePort()}/")))
                Assert.False((await services.GetRequiredService<IstackertasksService>().reportStackerTasks(report)).Successful);
            // 已入队 is the state after Send; no stackertaskslog row and a single execution show that
            // none of the failed reports moved the task.
            Assert.Equal((int)FacilityTaskState.已入队, Scalar<int>("SELECT facilityTaskState FROM stackertasks WHERE taskId = @taskId", new { taskId }));
            Assert.Equal(0, RequestRows(taskId, "stackertaskslog"));
            Assert.Single(Executions(taskId));

            // With the normal services the same report now succeeds; unlike the previous test,
            // where the task had type 空托盘入库任务 and a request, Data here is null.
            var result = await _tasks.reportStackerTasks(report);
            Assert.True(result.Successful, result.Msg);
            Assert.Null(result.Data);
        }

        [Fact]
        public async Task Srm_task_ids_are_the_date_and_a_three_digit_sequence()
        {
            var first = (await _tasks.getSrmTaskId()).Data;
            var second = (await _tasks.getSrmTaskId()).Data;
            Assert.Matches($"^{DateTime.Now:yyMMdd}\\d{{3}}$", first);
            Assert.Equal(int.Parse(first[6..]) + 1, int.Parse(second[6..]));
        }
    }
}
