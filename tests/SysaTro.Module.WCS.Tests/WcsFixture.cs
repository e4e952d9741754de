using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SysaTro.Module.WCS.Tests
{
    /// <summary>
    /// A fresh database with the shipped schema, the WMS stand-in on a free port, the shipped
    /// WCSConfig.json pointed at it, and the services built as the example host builds them.
    /// Settings: WCS_TEST_SERVER (connection without database), WCS_TEST_DB (database, dropped and created).
    /// </summary>
    public class WcsFixture : IDisposable
    {
        public string ConnectionString { get; }

        public StringWriter WmsLog { get; } = new StringWriter();

        public int WmsPort { get; } = FreePort();

        public ServiceProvider Services { get; }

        private readonly HttpListener _wms;

        public WcsFixture()
        {
            var server = Environment.GetEnvironmentVariable("WCS_TEST_SERVER") ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=wcs";
            var database = Environment.GetEnvironmentVariable("WCS_TEST_DB") ?? "wcs_test";
            // Drop and create go through the postgres database, because a database cannot be
            // dropped while connected to it.
            using (var admin = new NpgsqlConnection(server + ";Database=postgres"))
            {
                // FORCE ends sessions still open on the test database, so leftover connections
                // cannot block the drop.
                admin.Execute($"DROP DATABASE IF EXISTS {database} WITH (FORCE)");
                admin.Execute($"CREATE DATABASE {database}");
            }
            ConnectionString = server + ";Database=" + database;
            using (var con = Connection()) con.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Sql", "wcs.sql")));
            _wms = Wms.WmsStandIn.Start(WmsPort, WmsLog);
            Services = ServicesWith(ShippedConfig());
        }

        public T Get<T>() => Services.GetRequiredService<T>();

        public NpgsqlConnection Connection() => new NpgsqlConnection(ConnectionString);

        /// <summary>
        /// The shipped WCSConfig.json with its WMS URLs moved to the stand-in's port.
        /// </summary>
        public string ShippedConfig() =>
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Config", "WCSConfig.json")).Replace(":5180/", $":{WmsPort}/");

        /// <summary>
        /// Services reading the given WCSConfig.json.
        /// </summary>
        public ServiceProvider ServicesWith(string wcsConfig)
        {
            // Each call writes to its own temporary directory, so different configs never
            // overwrite each other.
            var dir = Directory.CreateTempSubdirectory("wcs-config").FullName;
            File.WriteAllText(Path.Combine(dir, "WCSConfig.json"), wcsConfig);
            return WcsHost.Program.BuildServices(ConnectionString, dir);
        }

        /// <summary>
        /// The requests the WMS stand-in received on the path.
        /// </summary>
        public string[] WmsRequests(string path)
        {
            // The trailing space keeps a path from also matching longer paths that start with it.
            lock (WmsLog) return WmsLog.ToString().Split('\n').Where(l => l.StartsWith("POST " + path + " ")).ToArray();
        }

        /// <summary>
        /// A code no other test uses: the prefix and eight random hex digits.
        /// </summary>
        public static string Uid(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// The rows of a Query result.
        /// </summary>
        public static IList<T> Rows<T>(IResultModel result) => ((IResultModel<QueryResultModel<T>>)result).Data.Rows;

        public static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            _wms.Stop();
            Services.Dispose();
        }
    }

    [CollectionDefinition("wcs")]
    public class WcsCollection : ICollectionFixture<WcsFixture>
    {
    }
}
