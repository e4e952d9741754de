// Example host: does the part of the web host that loads the WCS module, and no more.
// Usage: dotnet run --project examples/WcsHost -- <service> <method> [json argument…]
// Settings (appsettings.json): ConnectionString, ConfigDir (the folder of WCSConfig.json).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SysaTro.Lib.Config;
using SysaTro.Lib.Config.Abstractions;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Infrastructure;

namespace WcsHost
{
    public static class Program
    {
        /// <summary>
        /// Assembly holding WCSDbContext; both the registration scan below and the service lookup
        /// in Call search only its types.
        /// </summary>
        private static readonly Assembly Module = typeof(WCSDbContext).Assembly;

        /// <summary>
        /// Exit code 2 means fewer than two arguments were given, and 0 follows a printed result;
        /// exceptions from setup or from the call propagate uncaught.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: WcsHost <service> <method> [json argument…]");
                return 2;
            }
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")));
            // A relative ConfigDir is resolved from the program folder, but Path.Combine keeps an
            // absolute one unchanged; the provider is disposed as Main ends.
            using var services = BuildServices((string)settings["ConnectionString"], Path.Combine(AppContext.BaseDirectory, (string)settings["ConfigDir"]));
            var result = await Call(services, args[0], args[1], args.Skip(2).ToArray());
            Console.WriteLine(JsonConvert.SerializeObject(result, Formatting.Indented));
            return 0;
        }

        /// <summary>
        /// Builds the module's services: I&lt;x&gt;Service → &lt;x&gt;Service, I&lt;x&gt;Repository → &lt;x&gt;Repository.
        /// </summary>
        public static ServiceProvider BuildServices(string connectionString, string configDir)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(MapperConfigBinder.CreateMapper(Module));
            services.AddSingleton<IConfigProvider>(new ConfigProvider(configDir));
            // Registered as one instance, so every repository built by this provider shares the
            // same context.
            services.AddSingleton(new WCSDbContext(connectionString));
            foreach (var type in Module.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                // Matching is by simple name: stationRepository is registered for
                // IstationRepository, and any other interfaces it implements are ignored.
                foreach (var contract in type.GetInterfaces().Where(i => i.Name == "I" + type.Name))
                {
                    services.AddTransient(contract, type);
                }
            }
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// Calls &lt;service&gt;.&lt;method&gt;, each argument read as JSON into its parameter's type.
        /// </summary>
        public static async Task<object> Call(IServiceProvider services, string service, string method, params string[] args)
        {
            // Service station needs an interface named IstationService; Single throws when no
            // interface in the module has that name, or more than one does.
            var contract = Module.GetTypes().Single(t => t.IsInterface && t.Name == "I" + service + "Service");
            var target = contract.GetMethod(method) ?? throw new ArgumentException($"{contract.Name} has no method {method}");
            if (target.IsGenericMethodDefinition) target = target.MakeGenericMethod(typeof(object));
            var parameters = target.GetParameters();
            // Argument i fills parameter i. Missing trailing arguments take the parameter's
            // DefaultValue, so calling (model, int page = 1) with one argument gives page 1.
            // Surplus arguments are ignored.
            var values = parameters.Select((p, i) => i < args.Length ? Read(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            var task = (Task)target.Invoke(services.GetRequiredService(contract), values);
            await task;
            // The result is read by reflection because the task's result type is only known at run
            // time.
            return task.GetType().GetProperty("Result").GetValue(task);
        }

        private static object Read(string json, Type type)
        {
            try
            {
                // The converter lets a MethodBase, such as insertLogModel.method, be given as a
                // name string.
                return JsonConvert.DeserializeObject(json, type, new MethodBaseConverter());
            }
            catch (JsonReaderException) when (type == typeof(string))
            {
                return json;
            }
        }

        /// <summary>
        /// Reads a method given as "Namespace.Type.Method".
        /// </summary>
        private class MethodBaseConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(MethodBase).IsAssignableFrom(objectType);

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Ns.Type.Method is split at the last dot into the type name Ns.Type and the
                // method name Method.
                var name = (string)reader.Value;
                var dot = name.LastIndexOf('.');
                // The first loaded assembly that resolves the type name wins; First throws if none
                // does.
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name[..dot])).First(t => t != null);
                // Null when the type has no public method of that name.
                return type.GetMethod(name[(dot + 1)..]);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
