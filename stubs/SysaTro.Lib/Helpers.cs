// Stands in for the SysaTro framework: configuration, mapper binding and id helpers the module uses.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AutoMapper;
using Newtonsoft.Json;

namespace SysaTro.Lib.Config.Abstractions
{
    public interface IConfigProvider
    {
        /// <summary>
        /// 读取配置 T（配置目录下的 T名称.json）
        /// </summary>
        T Get<T>() where T : class, new();
    }

    public class ConfigProvider : IConfigProvider
    {
        private readonly string _configDir;

        public ConfigProvider(string configDir)
        {
            _configDir = configDir;
        }

        public T Get<T>() where T : class, new()
        {
            var path = Path.Combine(_configDir, typeof(T).Name + ".json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }
    }
}

namespace SysaTro.Lib.Mapper.AutoMapper
{
    /// <summary>
    /// 映射配置
    /// </summary>
    public interface IMapperConfig
    {
        void Bind(IMapperConfigurationExpression cfg);
    }

    public static class MapperConfigBinder
    {
        /// <summary>
        /// 将程序集中所有的 IMapperConfig 绑定到同一个映射配置
        /// </summary>
        public static IMapper CreateMapper(params Assembly[] assemblies)
        {
            var configs = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IMapperConfig).IsAssignableFrom(t))
                .Select(t => (IMapperConfig)Activator.CreateInstance(t))
                .ToList();
            return new MapperConfiguration(cfg => configs.ForEach(c => c.Bind(cfg))).CreateMapper();
        }
    }
}

namespace SysaTro.Lib.Utils.Core.Helpers
{
    public static class IdHelper
    {
        private static long _last;

        /// <summary>
        /// 唯一且递增的Id
        /// </summary>
        public static long NextId()
        {
            while (true)
            {
                var last = Interlocked.Read(ref _last);
                var next = Math.Max(last + 1, DateTime.UtcNow.Ticks);
                if (Interlocked.CompareExchange(ref _last, next, last) == last) return next;
            }
        }
    }
}
