using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using SysaTro.Module.WCS.Application.toolsService;
using SysaTro.Module.WCS.Infrastructure;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class ToolsTests
    {
        private readonly WcsFixture _wcs;
        private readonly ItoolsService _tools;

        public ToolsTests(WcsFixture wcs)
        {
            _wcs = wcs;
            _tools = wcs.Get<ItoolsService>();
        }

        private static string Key() => WcsFixture.Uid("TL");

        /// <summary>
        /// The name 工具测试 and the URL's port and key are what AssertLogged later matches in
        /// apimessage.
        /// </summary>
        private static InterfaceConfiguration Api(int port, string key) =>
            new InterfaceConfiguration { InterfaceName = "工具测试", Url = $"http://127.0.0.1:{port}/wms/tools/{key}" };

        private dynamic[] Logged(InterfaceConfiguration api)
        {
            using var con = _wcs.Connection();
            return con.Query("SELECT * FROM apimessage WHERE apiUrl = @Url", api).AsList().ToArray();
        }

        /// <summary>
        /// Requires exactly one row: area 2, source "PLC", the key as message number, inputtype 1
        /// and the expected resultcode. Lowercase names are needed because PostgreSQL folds
        /// unquoted column names to lower case.
        /// </summary>
        private void AssertLogged(InterfaceConfiguration api, string key, int resultCode)
        {
            var row = Assert.Single(Logged(api));
            Assert.Equal((2, "PLC", key, "工具测试", resultCode, 1), ((int)row.areaid, (string)row.sourcetype, (string)row.messageno, (string)row.messagename, (int)row.resultcode, (int)row.inputtype));
            // messagerequset holds the posted JSON, so its key field must match the key sent.
            Assert.Equal(key, (string)JObject.Parse((string)row.messagerequset)["key"]);
        }

        [Fact]
        public async Task RequestApi_posts_to_the_WMS_and_logs_success()
        {
            var key = Key();
            var api = Api(_wcs.WmsPort, key);
            Assert.True((await _tools.RequestApi(new { key }, api, 2, "PLC", key)).Successful);
            Assert.Single(_wcs.WmsRequests("/wms/tools/" + key));
            AssertLogged(api, key, 1);
        }

        [Fact]
        public async Task RequestApiData_posts_to_the_WMS_logs_success_and_returns_the_data()
        {
            var key = Key();
            var api = Api(_wcs.WmsPort, key);
            var result = await _tools.RequestApiData(new { key }, api, 2, "PLC", key);
            Assert.True(result.Successful);
            Assert.Equal(key, (string)JObject.Parse(result.Data)["key"]);
            AssertLogged(api, key, 1);
        }

        [Fact]
        public async Task RequestApiNoLog_posts_to_the_WMS_without_a_log()
        {
            var key = Key();
            var api = Api(_wcs.WmsPort, key);
            Assert.True((await _tools.RequestApiNoLog(new { key }, api)).Successful);
            Assert.Single(_wcs.WmsRequests("/wms/tools/" + key));
            Assert.Empty(Logged(api));
        }

        [Fact]
        public async Task RequestApiDataNoLog_returns_the_WMS_data_without_a_log()
        {
            var key = Key();
            var api = Api(_wcs.WmsPort, key);
            var result = await _tools.RequestApiDataNoLog(new { key }, api);
            Assert.True(result.Successful);
            Assert.Equal(key, (string)JObject.Parse(result.Data)["key"]);
            Assert.Single(_wcs.WmsRequests("/wms/tools/" + key));
            Assert.Empty(Logged(api));
        }

        /// <summary>
        /// The first port answers every request with code "0" and msg "no", and the second has no
        /// listener. Each helper must fail on both, and on the answering port its Msg must end with
        /// that msg.
        /// </summary>
        [Fact]
        public async Task A_WMS_answer_other_than_code_1_or_no_answer_fails_and_is_logged_as_fail()
        {
            var refusing = WcsFixture.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{refusing}/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                var answer = Encoding.UTF8.GetBytes("{\"code\":\"0\",\"msg\":\"no\"}");
                while (listener.IsListening)
                {
                    try
                    {
                        // The loop ends once the listener is stopped in finally, since
                        // GetContextAsync then throws and the catch returns.
                        var context = await listener.GetContextAsync();
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                    catch (Exception) { return; }
                }
            });
            try
            {
                foreach (var port in new[] { refusing, WcsFixture.FreePort() })
                {
                    var key = Key();
                    var api = Api(port, key);
                    // All three calls share one URL and only RequestApi logs, so finding a single
                    // row with resultcode 0 also shows the NoLog calls wrote nothing.
                    var results = new IResultModel[]
                    {
                        await _tools.RequestApi(new { key }, api, 2, "PLC", key),
                        await _tools.RequestApiNoLog(new { key }, api),
                        await _tools.RequestApiDataNoLog(new { key }, api),
                    };
                    Assert.All(results, r => Assert.False(r.Successful));
                    if (port == refusing) Assert.All(results, r => Assert.EndsWith("no", r.Msg));
                    AssertLogged(api, key, 0);

                    // RequestApiData gets its own key and URL so its log row is counted apart from
                    // the three above; on failure its Data is null.
                    var dataKey = Key();
                    var dataApi = Api(port, dataKey);
                    var data = await _tools.RequestApiData(new { key = dataKey }, dataApi, 2, "PLC", dataKey);
                    Assert.False(data.Successful);
                    Assert.Null(data.Data);
                    AssertLogged(dataApi, dataKey, 0);
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
