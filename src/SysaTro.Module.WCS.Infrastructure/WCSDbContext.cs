/*
 * Hands its connection string to DbContext; the example host scans this class's assembly.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.WCS.Infrastructure
{
    /// <summary>
    /// WCS数据库上下文（PostgreSQL）
    /// </summary>
    public class WCSDbContext : DbContext
    {
        public WCSDbContext(string connectionString) : base(connectionString)
        {
        }
    }
}
