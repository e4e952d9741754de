using System;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using SysaTro.Module.Wcs.Domain.EnumCommon;
using SysaTro.Module.WCS.Application.conveyortasksService;
using SysaTro.Module.WCS.Application.conveyortasksService.ViewModels;
using SysaTro.Module.WCS.Application.requesttasksService;
using SysaTro.Module.WCS.Application.requesttasksService.ViewModels;
using SysaTro.Module.WCS.Application.stackertasksService;
using SysaTro.Module.WCS.Application.stackertasksService.ViewModels;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.requesttasks;
using SysaTro.Module.WCS.Domain.requesttasks.Models;
using SysaTro.Module.WCS.Domain.requesttaskslog;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class RequestTaskTests
    {
        private readonly WcsFixture _wcs;
        private readonly IrequesttasksService _requests;

        public RequestTaskTests(WcsFixture wcs)
        {
            _wcs = wcs;
            _requests = wcs.Get<IrequesttasksService>();
        }

        private T Scalar<T>(string sql, object args)
        {
            using var con = _wcs.Connection();
            return con.ExecuteScalar<T>(sql, args);
        }

        private int Rows(string containerCode) => Scalar<int>("SELECT count(*) FROM requesttasks WHERE containerCode = @containerCode", new { containerCode });

        /// <summary>
        /// containerCode and station both take the key, so Rows(key) counts by container.
        /// </summary>
        private static taskRequestModel Model(TaskRequestType type, string key, int areaId = 1) =>
            new taskRequestModel { taskType = type, areaId = areaId, reqSource = "PLC", containerCode = key, station = key };

        [Fact]
        public async Task Maintenance_deletes_to_history_only_requests_without_a_task()
        {
            var free = WcsFixture.Uid("R");
            var conveyed = WcsFixture.Uid("R");
            var stacked = WcsFixture.Uid("R");
            foreach (var taskId in new[] { free, conveyed, stacked })
                Assert.True((await _requests.Add(new requesttasksAddModel { taskId = taskId, station = "ST1" })).Successful);
            Assert.True((await _wcs.Get<IconveyortasksService>().Add(new conveyortasksAddModel { taskId = WcsFixture.Uid("C"), refTaskId = conveyed })).Successful);
            Assert.True((await _wcs.Get<IstackertasksService>().Add(new stackertasksAddModel { taskId = WcsFixture.Uid("S"), refTaskId = stacked })).Successful);
            long Id(string taskId) => Scalar<long>("SELECT Id FROM requesttasks WHERE taskId = @taskId", new { taskId });

            var live = WcsFixture.Rows<requesttasksEntity>(await _requests.Query(new requesttasksQueryModel { Size = 1000 }));
            Assert.Contains(live, r => r.taskId == free);
            var id = Id(free);
            var edit = ((IResultModel<requesttasksUpdateModel>)await _requests.Edit(id)).Data;
            edit.station = "ST2";
            Assert.True((await _requests.Update(edit)).Successful);
            Assert.Equal("ST2", Scalar<string>("SELECT station FROM requesttasks WHERE Id = @id", new { id }));

            // A request that a conveyor or stacker task refers to through refTaskId cannot be
            // deleted.
            Assert.False((await _requests.Delete(Id(conveyed))).Successful);
            Assert.False((await _requests.Delete(Id(stacked))).Successful);
            // Deleting moves the row to history, and a second delete of the same Id fails.
            Assert.True((await _requests.Delete(id)).Successful);
            Assert.False((await _requests.Delete(id)).Successful);
            Assert.False((await _requests.Edit(id)).Successful);
            // IsFinished = true reads requesttaskslog. The moved row carries the edited station
            // ST2.
            var history = WcsFixture.Rows<requesttaskslogEntity>(await _requests.Query(new requesttasksQueryModel { IsFinished = true, Size = 1000 }));
            Assert.Equal("ST2", Assert.Single(history, r => r.taskId == free).station);
            Assert.Equal(0, Scalar<int>("SELECT count(*) FROM requesttaskslog WHERE taskId IN (@conveyed, @stacked)", new { conveyed, stacked }));
            Assert.Equal(2, Scalar<int>("SELECT count(*) FROM requesttasks WHERE taskId IN (@conveyed, @stacked)", new { conveyed, stacked }));
        }

        [Fact]
        public async Task Each_request_type_reaches_its_wms_interface_and_is_logged()
        {
            // Each entry lists a request type, the WMS path it posts to, and the first character
            // of its messageNo.
            foreach (var (type, path, prefix) in new[]
            {
                (TaskRequestType.conveyors, "/wms/conveyorTaskRequest", "1"), (TaskRequestType.stackerin, "/wms/stackerInRequest", "2"),
                (TaskRequestType.autoDev, "/wms/autoDevTaskRequest", "3"), (TaskRequestType.rgvtask, "/wms/stackerExecuteRequest", "4")
            })
            {
                var key = WcsFixture.Uid("K");
                var result = await _requests.requestTask(Model(type, key));
                Assert.True(result.Successful, result.Msg);
                Assert.Single(_wcs.WmsRequests(path), l => l.Contains(key));
                var messageNo = Scalar<string>("SELECT messageNo FROM apimessage WHERE resultCode = 1 AND messageRequset LIKE @p", new { p = $"%{key}%" });
                // The messageNo starts with the digit listed for the type, and the exchange is
                // logged with resultCode 1.
                Assert.StartsWith(prefix, messageNo);
                using var con = _wcs.Connection();
                var rows = con.Query<string>("SELECT taskId||'/'||code||'/'||taskType FROM requesttasks WHERE station = @key", new { key });
                // rgvtask keeps no requesttasks row. Every other type keeps one row whose taskId
                // is the messageNo, with code 0 and taskType as the enum's number.
                Assert.Equal(type == TaskRequestType.rgvtask ? new string[0] : new[] { $"{messageNo}/0/{(int)type}" }, rows);
            }

            var stut = WcsFixture.Uid("K");
            // stut reports success, yet it sends nothing to the WMS and keeps no row.
            Assert.True((await _requests.requestTask(Model(TaskRequestType.stut, stut))).Successful);
            Assert.DoesNotContain(stut, _wcs.WmsLog.ToString());
            Assert.Equal(0, Rows(stut));
        }

        [Fact]
        public async Task Duplicate_requests_are_skipped_by_agreement()
        {
            var key = WcsFixture.Uid("K");
            async Task<int> Request(TaskRequestType type, ContainerCheck agreement, string station)
            {
                var model = Model(type, key);
                model.agreement = agreement;
                model.station = key + station;
                var result = await _requests.requestTask(model);
                Assert.True(result.Successful, result.Msg);
                return Rows(key);
            }

            // The counts carry on from the conveyors pass, so stackerin starts with 3 rows for the
            // same container. AllCheck still adds one, so duplicates are only looked for within
            // the same request type.
            foreach (var (type, first) in new[] { (TaskRequestType.conveyors, 0), (TaskRequestType.stackerin, 3) })
            {
                // After station A has the container, AllCheck at B is skipped: AllCheck refuses
                // the container at any station.
                Assert.Equal(first + 1, await Request(type, ContainerCheck.AllCheck, "A"));
                Assert.Equal(first + 1, await Request(type, ContainerCheck.AllCheck, "B"));
                // CheckStationOnly adds a row at B, where none exists yet, and then skips a second
                // request at B.
                Assert.Equal(first + 2, await Request(type, ContainerCheck.CheckStationOnly, "B"));
                Assert.Equal(first + 2, await Request(type, ContainerCheck.CheckStationOnly, "B"));
                // Agreement 0 does no check and adds a third row at B.
                Assert.Equal(first + 3, await Request(type, 0, "B"));
            }
            // autoDev requests once per station whatever the agreement
            Assert.Equal(7, await Request(TaskRequestType.autoDev, 0, "D"));
            Assert.Equal(7, await Request(TaskRequestType.autoDev, 0, "D"));
            // Skipped duplicates never reach the WMS: three calls per type, one per added row.
            Assert.Equal(3, _wcs.WmsRequests("/wms/conveyorTaskRequest").Count(l => l.Contains(key)));
            Assert.Equal(3, _wcs.WmsRequests("/wms/stackerInRequest").Count(l => l.Contains(key)));
        }

        [Fact]
        public async Task Unconfigured_interfaces_and_unknown_types_are_refused()
        {
            // Only the conveyor interface line is kept, and its AreaId is moved from 0 to 7.
            var config = string.Join("\n", _wcs.ShippedConfig().Split('\n')
                .Where(l => !l.Contains("stackerInRequest") && !l.Contains("autoDevTaskRequest") && !l.Contains("stackerExecuteRequest")))
                .Replace("conveyorTaskRequest\", \"AreaId\": 0", "conveyorTaskRequest\", \"AreaId\": 7");
            // Disposing the provider releases the services built from the altered config.
            using var services = _wcs.ServicesWith(config);
            var requests = services.GetRequiredService<IrequesttasksService>();
            var key = WcsFixture.Uid("K");
            Assert.True((await requests.requestTask(Model(TaskRequestType.conveyors, key, 7))).Successful);
            // The same request from area 8 finds no interface, so the interface entry is matched
            // by area.
            Assert.Equal("未配置输送线任务申请接口地址!", (await requests.requestTask(Model(TaskRequestType.conveyors, key, 8))).Msg);
            Assert.Equal("未配置堆垛机入库申请接口地址!", (await requests.requestTask(Model(TaskRequestType.stackerin, key))).Msg);
            Assert.Equal("未配置自动化设备任务申请接口地址!", (await requests.requestTask(Model(TaskRequestType.autoDev, key))).Msg);
            Assert.Equal("未配置堆垛机执行申请接口地址!", (await requests.requestTask(Model(TaskRequestType.rgvtask, key))).Msg);
            // This type has no interface and gets the unknown-type message.
            Assert.Equal("任务申请类型不明确!", (await requests.requestTask(Model(TaskRequestType.出栈请求, key))).Msg);
            // Only the area-7 request kept a row and reached the WMS.
            Assert.Equal(1, Rows(key));
            Assert.Single(_wcs.WmsRequests("/wms/conveyorTaskRequest"), l => l.Contains(key));
        }

        [Fact]
        public async Task Without_a_wms_answer_the_request_fails_and_is_not_kept()
        {
            // The WMS address is pointed at a free port, so the call gets no answer.
            using var services = _wcs.ServicesWith(_wcs.ShippedConfig().Replace($":{_wcs.WmsPort}/", $":{WcsFixture.FreePort()}/"));
            var key = WcsFixture.Uid("K");
            Assert.False((await services.GetRequiredService<IrequesttasksService>().requestTask(Model(TaskRequestType.conveyors, key))).Successful);
            // A failed request keeps no requesttasks row, but the exchange is still logged in
            // apimessage with resultCode 0.
            Assert.Equal(0, Rows(key));
            Assert.Equal(1, Scalar<int>("SELECT count(*) FROM apimessage WHERE resultCode = 0 AND messageRequset LIKE @p", new { p = $"%{key}%" }));
        }
    }
}
