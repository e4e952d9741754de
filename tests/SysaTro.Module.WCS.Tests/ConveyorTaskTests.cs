using System;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using SysaTro.Module.WCS.Application.conveyortasksService;
using SysaTro.Module.WCS.Application.conveyortasksService.ViewModels;
using SysaTro.Module.WCS.Application.requesttasksService;
using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Domain.conveyortasks;
using SysaTro.Module.WCS.Domain.conveyortasks.Models;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Infrastructure;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, not in parallel, and passes each
    /// the same WcsFixture instance. The tests therefore share one database and one WMS log, so
    /// every check here filters by ids made unique to the test.
    /// </summary>
    [Collection("wcs")]
    public class ConveyorTaskTests
    {
        private readonly WcsFixture _wcs;
        /// <summary>
        /// Resolved from the fixture on every use rather than stored.
        /// </summary>
        private IconveyortasksService Tasks => _wcs.Get<IconveyortasksService>();

        public ConveyorTaskTests(WcsFixture wcs)
        {
            _wcs = wcs;
        }

        /// <summary>
        /// Creates a live task straight through Add with the given state. The other fields are
        /// derived from the unique id: for an id X they are container "CX", start "SX", end "EX"
        /// and facility id "FX", so Report and the SQL checks can find the task. Add's result
        /// carries no row, so the row is read back by taskId to get its database Id.
        /// </summary>
        private async Task<conveyortasksEntity> NewTask(FacilityTaskState state, string refTaskId = null)
        {
            var id = WcsFixture.Uid("CT");
            Assert.True((await Tasks.Add(new conveyortasksAddModel { taskId = id, refTaskId = refTaskId, containerCode = "C" + id, taskType = TaskType.来料请求, startPoint = "S" + id, endPoint = "E" + id, facilityTaskId = "F" + id, facilityTaskState = state })).Successful);
            return Live(id);
        }

        /// <summary>
        /// Adds an open request of the given type and returns its taskId, which tasks and reports
        /// then refer to as refTaskId. The container type defaults to 空棧板.
        /// </summary>
        private async Task<string> NewRequest(TaskRequestType type, string container = null, string station = null, ContainerType containerType = ContainerType.空棧板)
        {
            var id = WcsFixture.Uid("RQ");
            Assert.True((await _wcs.Get<IrequesttasksService>().Add(new requesttasksAddModel { taskId = id, taskType = type, containerCode = container, station = station, containerType = containerType })).Successful);
            return id;
        }

        /// <summary>
        /// A task the WMS issues (taskState 1), handed to the PLC.
        /// </summary>
        private async Task<conveyortasksEntity> IssuedAndSent(string refTaskId)
        {
            // Issuing with taskState "1" inserts the live row. Sending needs that row's database
            // Id, so the row is read back first, and the PLC id becomes "P" plus the task id. The
            // final re-read returns the row as it stands after the send.
            var id = WcsFixture.Uid("WT");
            Assert.True((await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = "1", taskId = id, refTaskId = refTaskId, containerCode = "C" + id, startPoint = "S" + id, endPoint = "E" + id })).Successful);
            Assert.True((await Tasks.conveyorTasksSend(new taskSendPLC { id = Live(id).Id, taskId = "P" + id })).Successful);
            return Live(id);
        }

        /// <summary>
        /// Returns null once the row has left the live table, which is how the tests see that a
        /// task was deleted, cancelled or completed.
        /// </summary>
        private conveyortasksEntity Live(string taskId)
        {
            using var con = _wcs.Connection();
            return con.QueryFirstOrDefault<conveyortasksEntity>("SELECT * FROM conveyortasks WHERE taskId = @taskId", new { taskId });
        }

        private int[] Ints(string sql, string id)
        {
            using var con = _wcs.Connection();
            return con.Query<int>(sql, new { id }).ToArray();
        }

        private int[] LogStates(string taskId) => Ints("SELECT facilityTaskState FROM conveyortaskslog WHERE taskId = @id ORDER BY Id", taskId);

        private int[] ExecuteStates(string taskId) => Ints("SELECT facilityTaskState FROM executetasks WHERE taskId = @id ORDER BY Id", taskId);

        /// <summary>
        /// The ::int cast turns PostgreSQL's count into an int column to match Query&lt;int&gt;.
        /// </summary>
        private int Requests(string taskId) => Ints("SELECT count(*)::int FROM requesttasks WHERE taskId = @id", taskId)[0];

        private int RequestLogs(string taskId) => Ints("SELECT count(*)::int FROM requesttaskslog WHERE taskId = @id", taskId)[0];

        /// <summary>
        /// Counts the requests the fixture recorded for one WMS path whose text contains the
        /// fragment, such as a task id or a JSON pair like "refTaskId":"X".
        /// </summary>
        private int Wms(string path, string text) => _wcs.WmsRequests(path).Count(l => l.Contains(text));

        /// <summary>
        /// The report names the task by its PLC id (facilityTaskId) and uses its end point as the
        /// station. A report therefore matches a task only once it has been sent and when the
        /// station is its end point.
        /// </summary>
        private static reportConveyorTaskServer Report(conveyortasksEntity t, bool isRequestWH = false, int areaId = 1) =>
            new reportConveyorTaskServer { areaId = areaId, taskId = t.facilityTaskId, containerCode = t.containerCode, station = t.endPoint, isRequestWH = isRequestWH };

        /// <summary>
        /// Parses the shipped configuration and lets the caller change its InterfaceConfig array in
        /// place, for example to remove an entry or set a Url or AreaId. It returns the edited JSON
        /// for ServicesWith.
        /// </summary>
        private string Config(Action<JArray> change)
        {
            var config = JObject.Parse(_wcs.ShippedConfig());
            change((JArray)config["InterfaceConfig"]);
            return config.ToString();
        }

        /// <summary>
        /// First throws if no entry carries that InterfaceName, so a renamed interface fails the
        /// test here rather than inside the service.
        /// </summary>
        private static JToken Interface(JArray list, string name) => list.First(i => (string)i["InterfaceName"] == name);

        /// <summary>
        /// Query pages its results, so Size 100000 keeps the new row on the first page among other
        /// tests' rows. Delete leaves exactly one history row marked 已删除 in both conveyortaskslog
        /// and executetasks. The query with IsFinished reads that history, which still carries the
        /// define1 set through Edit and Update. Once the row is gone, Delete, Edit and Update on
        /// the same Id all fail.
        /// </summary>
        [Fact]
        public async Task Maintenance_queries_edits_updates_and_deletes_into_history()
        {
            var task = await NewTask(FacilityTaskState.已下发);
            var live = WcsFixture.Rows<conveyortasksEntity>(await Tasks.Query(new conveyortasksQueryModel { Size = 100000 }));
            Assert.Contains(live, t => t.taskId == task.taskId);

            var edit = (IResultModel<conveyortasksUpdateModel>)await Tasks.Edit(task.Id);
            Assert.Equal(task.containerCode, edit.Data.containerCode);
            edit.Data.define1 = "D1";
            Assert.True((await Tasks.Update(edit.Data)).Successful);
            Assert.Equal("D1", Live(task.taskId).define1);

            Assert.True((await Tasks.Delete(task.Id)).Successful);
            Assert.Null(Live(task.taskId));
            Assert.Equal(new[] { (int)FacilityTaskState.已删除 }, LogStates(task.taskId));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.已删除 }, ExecuteStates(task.taskId));
            var history = WcsFixture.Rows<conveyortaskslogEntity>(await Tasks.Query(new conveyortasksQueryModel { IsFinished = true, Size = 100000 }));
            Assert.Contains(history, t => t.taskId == task.taskId && t.define1 == "D1");

            Assert.False((await Tasks.Delete(task.Id)).Successful);
            Assert.False((await Tasks.Edit(task.Id)).Successful);
            edit.Data.define1 = "D2";
            Assert.False((await Tasks.Update(edit.Data)).Successful);
        }

        /// <summary>
        /// Deleting a task whose refTaskId names an open request moves that request from
        /// requesttasks to requesttaskslog. A refTaskId that names nothing does not stop the
        /// delete, and the 已删除 step is still recorded.
        /// </summary>
        [Fact]
        public async Task Delete_moves_the_linked_request_to_history_and_copes_with_a_missing_one()
        {
            var request = await NewRequest(TaskRequestType.conveyors);
            var linked = await NewTask(FacilityTaskState.已下发, refTaskId: request);
            Assert.True((await Tasks.Delete(linked.Id)).Successful);
            Assert.Equal(0, Requests(request));
            Assert.Equal(1, RequestLogs(request));
            Assert.Equal(new[] { (int)FacilityTaskState.已删除 }, LogStates(linked.taskId));

            var orphan = await NewTask(FacilityTaskState.已下发, refTaskId: WcsFixture.Uid("NONE"));
            Assert.True((await Tasks.Delete(orphan.Id)).Successful);
            Assert.Null(Live(orphan.taskId));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.已删除 }, ExecuteStates(orphan.taskId));
        }

        /// <summary>
        /// Exception sets exceptionFlag to "Exception" and refuses a task that is already flagged.
        /// TaskResend takes the flagged 已下发plc task back to 已下发, sets facilityTaskId and
        /// exceptionFlag to empty strings, and records one 任务重发 step; repeating it on the same task
        /// fails. An Id of -1 matches no row, so both calls fail.
        /// </summary>
        [Fact]
        public async Task Exception_marks_once_and_TaskResend_puts_a_sent_task_back_to_issued()
        {
            var task = await NewTask(FacilityTaskState.已下发plc);
            var model = new conveyortasksUpdateModel { Id = task.Id };
            Assert.True((await Tasks.Exception(model)).Successful);
            Assert.Equal("Exception", Live(task.taskId).exceptionFlag);
            Assert.False((await Tasks.Exception(model)).Successful);

            Assert.True((await Tasks.TaskResend(model)).Successful);
            var resent = Live(task.taskId);
            Assert.Equal(FacilityTaskState.已下发, resent.facilityTaskState);
            Assert.Equal("", resent.facilityTaskId);
            Assert.Equal("", resent.exceptionFlag);
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.任务重发 }, ExecuteStates(task.taskId));
            Assert.False((await Tasks.TaskResend(model)).Successful);

            var unknown = new conveyortasksUpdateModel { Id = -1 };
            Assert.False((await Tasks.Exception(unknown)).Successful);
            Assert.False((await Tasks.TaskResend(unknown)).Successful);
        }

        /// <summary>
        /// The WMS drives tasks through taskState. "1" creates a 送箱库 task in 已下发, "2" cancels a
        /// flagged task that has not been sent, and "3" completes a flagged task that has been
        /// sent. Cancel and complete both move the row to history with the matching state.
        /// Completion also retires the linked request; when there is none, it still records the end
        /// point as the last execute row's currentStation.
        /// </summary>
        [Fact]
        public async Task Wms_issues_cancels_and_completes_tasks()
        {
            string a = WcsFixture.Uid("WA"), request = await NewRequest(TaskRequestType.conveyors);
            Assert.True((await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = "1", taskId = a, containerCode = "C" + a, startPoint = "S1", endPoint = "E1" })).Successful);
            var issued = Live(a);
            Assert.Equal(TaskType.送箱库, issued.taskType);
            Assert.Equal(FacilityTaskState.已下发, issued.facilityTaskState);
            Assert.True((await Tasks.Exception(new conveyortasksUpdateModel { Id = issued.Id })).Successful);
            Assert.True((await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = "2", taskId = a })).Successful);
            Assert.Null(Live(a));
            Assert.Equal(new[] { (int)FacilityTaskState.已取消 }, LogStates(a));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.已取消 }, ExecuteStates(a));

            var started = await IssuedAndSent(request);
            var b = started.taskId;
            Assert.True((await Tasks.Exception(new conveyortasksUpdateModel { Id = started.Id })).Successful);
            Assert.True((await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = "3", taskId = b })).Successful);
            Assert.Null(Live(b));
            Assert.Equal(new[] { (int)FacilityTaskState.已完成 }, LogStates(b));
            Assert.Equal((int)FacilityTaskExcuteState.已完成, ExecuteStates(b).Last());
            Assert.Equal(0, Requests(request));
            Assert.Equal(1, RequestLogs(request));

            var orphan = await IssuedAndSent(WcsFixture.Uid("NONE"));
            Assert.True((await Tasks.Exception(new conveyortasksUpdateModel { Id = orphan.Id })).Successful);
            Assert.True((await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = "3", taskId = orphan.taskId })).Successful);
            using var con = _wcs.Connection();
            Assert.Equal(orphan.endPoint, con.QueryFirst<string>("SELECT currentStation FROM executetasks WHERE taskId = @taskId ORDER BY Id DESC", new { orphan.taskId }));
        }

        /// <summary>
        /// Refusals come back as Msg text. A repeated task id is refused, and so is a container
        /// that is already on another task; in that case the second task is not created. Cancel
        /// needs the exception flag and an unsent task, while complete needs a task that is both
        /// sent and flagged. A refused cancel leaves the task live. An unknown id and the state "4"
        /// each get their own message.
        /// </summary>
        [Fact]
        public async Task Wms_task_refusals()
        {
            string a = WcsFixture.Uid("RA"), b = WcsFixture.Uid("RB");
            async Task<string> Send(string state, string id, string container = null) =>
                (await Tasks.responseConveyorTasks(new responseConveyorTasks { taskState = state, taskId = id, containerCode = container })).Msg;

            Assert.Equal("success", await Send("1", a, "C" + a));
            Assert.Contains("任务已存在", await Send("1", a, "C" + b));
            Assert.Contains("载具号", await Send("1", b, "C" + a));
            Assert.Null(Live(b));

            Assert.Contains("未标记异常", await Send("2", a));
            Assert.Contains("未开始执行", await Send("3", a));
            var task = Live(a);
            Assert.True((await Tasks.conveyorTasksSend(new taskSendPLC { id = task.Id, taskId = "P" + a })).Successful);
            Assert.Contains("未标记为异常", await Send("3", a));
            Assert.True((await Tasks.Exception(new conveyortasksUpdateModel { Id = task.Id })).Successful);
            Assert.Contains("已经开始执行", await Send("2", a));
            Assert.NotNull(Live(a));

            Assert.Contains("无此任务", await Send("2", b));
            Assert.Contains("无此任务", await Send("3", b));
            Assert.Contains("未知的任务状态", await Send("4", a));
        }

        /// <summary>
        /// Without a unit of work the send commits at once. 已下发 becomes 已下发plc, the PLC id is
        /// stored and one 已下发plc step is recorded. A second send is refused with "状态不对" and an
        /// unknown Id is refused too; neither changes the stored PLC id or adds a step.
        /// </summary>
        [Fact]
        public async Task Send_in_its_own_unit_of_work_hands_the_task_to_the_plc()
        {
            var task = await NewTask(FacilityTaskState.已下发);
            Assert.True((await Tasks.conveyorTasksSend(new taskSendPLC { id = task.Id, taskId = "P1" })).Successful);
            var sent = Live(task.taskId);
            Assert.Equal(FacilityTaskState.已下发plc, sent.facilityTaskState);
            Assert.Equal("P1", sent.facilityTaskId);
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.已下发plc }, ExecuteStates(task.taskId));

            Assert.Contains("状态不对", (await Tasks.conveyorTasksSend(new taskSendPLC { id = task.Id, taskId = "P2" })).Msg);
            Assert.Contains("无此输送线任务", (await Tasks.conveyorTasksSend(new taskSendPLC { id = -1, taskId = "P3" })).Msg);
            Assert.Equal("P1", Live(task.taskId).facilityTaskId);
            Assert.Single(ExecuteStates(task.taskId));
        }

        /// <summary>
        /// With the caller's unit of work nothing is written until the caller commits. Disposing
        /// the first unit uncommitted leaves the task in 已下发 with no step. Committing the second
        /// stores PLC id "P2" and one step, and EndStationNew replaces endPoint with "E2".
        /// </summary>
        [Fact]
        public async Task Send_in_a_callers_unit_of_work_lands_only_when_the_caller_commits()
        {
            var task = await NewTask(FacilityTaskState.已下发);
            var db = _wcs.Get<WCSDbContext>();
            using (var uow = db.NewUnitOfWork())
            {
                Assert.True((await Tasks.conveyorTasksSend(new taskSendPLC { id = task.Id, taskId = "P1" }, uow)).Successful);
            }
            Assert.Equal(FacilityTaskState.已下发, Live(task.taskId).facilityTaskState);
            Assert.Empty(ExecuteStates(task.taskId));

            using (var uow = db.NewUnitOfWork())
            {
                Assert.True((await Tasks.conveyorTasksSend(new taskSendPLC { id = task.Id, taskId = "P2" }, uow, EndStationNew: "E2")).Successful);
                uow.Commit();
            }
            var sent = Live(task.taskId);
            Assert.Equal(FacilityTaskState.已下发plc, sent.facilityTaskState);
            Assert.Equal(("P2", "E2"), (sent.facilityTaskId, sent.endPoint));
            Assert.Single(ExecuteStates(task.taskId));
        }

        /// <summary>
        /// A report for a sent WMS task at its end station moves the task to history as 已完成plc and
        /// adds the 已完成plc step after 已下发plc. It also retires the linked request and sends one
        /// conveyorTaskReport carrying the task id as refTaskId. Without isRequestWH, no stacker
        /// inbound request is sent.
        /// </summary>
        [Fact]
        public async Task Report_moves_the_wms_task_to_history_and_reports_it_to_the_wms()
        {
            var request = await NewRequest(TaskRequestType.conveyors);
            var task = await IssuedAndSent(request);
            Assert.True((await Tasks.reportConveyorTasks(Report(task))).Successful);
            Assert.Null(Live(task.taskId));
            Assert.Equal(0, Requests(request));
            Assert.Equal(1, RequestLogs(request));
            Assert.Equal(new[] { (int)FacilityTaskState.已完成plc }, LogStates(task.taskId));
            Assert.Equal(new[] { (int)FacilityTaskExcuteState.已下发plc, (int)FacilityTaskExcuteState.已完成plc }, ExecuteStates(task.taskId));
            Assert.Equal(1, Wms("/wms/conveyorTaskReport", $"\"refTaskId\":\"{task.taskId}\""));
            Assert.Equal(0, Wms("/wms/stackerInRequest", task.taskId));
        }

        /// <summary>
        /// With isRequestWH the report also files a new request of type 堆垛机取箱库 that refers to the
        /// task, and posts it to the stackerInRequest path. The new request takes its station and
        /// container from the task, its containerType from the linked request (5 here) and its
        /// areaId from the report (7).
        /// </summary>
        [Fact]
        public async Task Report_with_isRequestWH_files_a_stacker_inbound_request_and_retires_the_linked_request()
        {
            var linked = await NewRequest(TaskRequestType.conveyors, containerType: (ContainerType)5);
            var task = await IssuedAndSent(linked);
            Assert.True((await Tasks.reportConveyorTasks(Report(task, true, 7))).Successful);
            Assert.Null(Live(task.taskId));
            Assert.Equal(0, Requests(linked));
            Assert.Equal(1, RequestLogs(linked));
            Assert.Equal(1, Wms("/wms/conveyorTaskReport", task.taskId));
            Assert.Equal(1, Wms("/wms/stackerInRequest", $"\"refTaskId\":\"{task.taskId}\""));

            using var con = _wcs.Connection();
            var filed = con.QuerySingle("SELECT taskType, station, containerCode, containerType, areaId FROM requesttasks WHERE refTaskId = @taskId", new { task.taskId });
            Assert.Equal((int)TaskRequestType.堆垛机取箱库, (int)filed.tasktype);
            Assert.Equal((task.endPoint, task.containerCode, 5, 7), ((string)filed.station, (string)filed.containercode, (int)filed.containertype, (int)filed.areaid));
        }

        /// <summary>
        /// These reports still return success but change nothing. A task that has not been sent
        /// stays live in 已下发 with no history and no WMS report. A report whose station differs from
        /// the end point leaves the task live.
        /// </summary>
        [Fact]
        public async Task Report_only_takes_tasks_sent_to_the_plc_at_their_end_station()
        {
            var unsent = await NewTask(FacilityTaskState.已下发);
            Assert.True((await Tasks.reportConveyorTasks(Report(unsent))).Successful);
            Assert.Equal(FacilityTaskState.已下发, Live(unsent.taskId).facilityTaskState);
            Assert.Empty(LogStates(unsent.taskId));
            Assert.Equal(0, Wms("/wms/conveyorTaskReport", unsent.taskId));
            var other = await NewTask(FacilityTaskState.已下发plc);
            var wrongStation = Report(other);
            wrongStation.station = "X";
            Assert.True((await Tasks.reportConveyorTasks(wrongStation)).Successful);
            Assert.NotNull(Live(other.taskId));
        }

        /// <summary>
        /// The first report moves the task to history. A second report with isRequestWH still files
        /// one inbound request, with containerType 1, and posts it to the WMS. Once a 出栈请求 for the
        /// same container and station exists, a further report files nothing more. A container code
        /// that no task carries is refused with "无法找到此托盘".
        /// </summary>
        [Fact]
        public async Task Report_without_a_live_task_files_the_inbound_request_from_history()
        {
            var task = await NewTask(FacilityTaskState.已下发plc);
            Assert.True((await Tasks.reportConveyorTasks(Report(task))).Successful);
            Assert.True((await Tasks.reportConveyorTasks(Report(task, true))).Successful);
            int Filed() => Ints("SELECT count(*)::int FROM requesttasks WHERE refTaskId = @id AND containerType = 1", task.taskId)[0];
            Assert.Equal(1, Filed());
            Assert.Equal(1, Wms("/wms/stackerInRequest", $"\"refTaskId\":\"{task.taskId}\""));

            await NewRequest(TaskRequestType.出栈请求, task.containerCode, task.endPoint);
            Assert.True((await Tasks.reportConveyorTasks(Report(task, true))).Successful);
            Assert.Equal(1, Filed());

            var unknown = Report(task, true);
            unknown.containerCode = WcsFixture.Uid("NC");
            Assert.Contains("无法找到此托盘", (await Tasks.reportConveyorTasks(unknown)).Msg);
        }

        /// <summary>
        /// Each ServicesWith provider uses an edited configuration and is disposed after its call.
        /// A missing report interface gives a named message, and so does a missing stacker inbound
        /// interface when isRequestWH is set. A report Url on a free port, where nothing answers,
        /// makes the report fail. None of these moves the task. With AreaId 3 on the report
        /// interface, a report for area 4 fails and one for area 3 moves the task out.
        /// </summary>
        [Fact]
        public async Task Report_needs_configured_interfaces_and_keeps_the_task_when_the_wms_fails()
        {
            var task = await NewTask(FacilityTaskState.已下发plc);
            using (var services = _wcs.ServicesWith(Config(l => Interface(l, "输送线任务上报").Remove())))
                Assert.Contains("未配置输送线任务上报接口", (await services.GetRequiredService<IconveyortasksService>().reportConveyorTasks(Report(task))).Msg);
            using (var services = _wcs.ServicesWith(Config(l => Interface(l, "堆垛机入库申请").Remove())))
                Assert.Contains("未配置堆垛机入库申请接口", (await services.GetRequiredService<IconveyortasksService>().reportConveyorTasks(Report(task, true))).Msg);
            using (var services = _wcs.ServicesWith(Config(l => Interface(l, "输送线任务上报")["Url"] = $"http://127.0.0.1:{WcsFixture.FreePort()}/wms/conveyorTaskReport")))
                Assert.False((await services.GetRequiredService<IconveyortasksService>().reportConveyorTasks(Report(task))).Successful);
            Assert.Equal(FacilityTaskState.已下发plc, Live(task.taskId).facilityTaskState);
            Assert.Empty(LogStates(task.taskId));

            using (var services = _wcs.ServicesWith(Config(l => Interface(l, "输送线任务上报")["AreaId"] = 3)))
            {
                var areaTasks = services.GetRequiredService<IconveyortasksService>();
                Assert.False((await areaTasks.reportConveyorTasks(Report(task, areaId: 4))).Successful);
                Assert.True((await areaTasks.reportConveyorTasks(Report(task, areaId: 3))).Successful);
            }
            Assert.Null(Live(task.taskId));
        }

        /// <summary>
        /// Ids are four characters long and count up by one, for example "0041" and then "0042".
        /// The ConveyorTaskID row in sequenceno holds the last id handed out, here 42.
        /// </summary>
        [Fact]
        public async Task GetConveyorTaskId_counts_up_zero_padded_to_four()
        {
            var first = await Tasks.getConveyorTaskId();
            var second = await Tasks.getConveyorTaskId();
            Assert.True(first.Successful && second.Successful);
            Assert.Equal(4, first.Data.Length);
            Assert.Equal(int.Parse(first.Data) + 1, int.Parse(second.Data));
            using var con = _wcs.Connection();
            Assert.Equal(int.Parse(second.Data), con.ExecuteScalar<int>("SELECT value FROM sequenceno WHERE name = 'ConveyorTaskID'"));
        }
    }
}
