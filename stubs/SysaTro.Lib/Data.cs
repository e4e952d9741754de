// Stands in for the SysaTro framework: entities, repositories, unit of work and DB context on PostgreSQL (Dapper + Npgsql).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using Npgsql;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Lib.Data.Query
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class QueryModel
    {
        /// <summary>
        /// 页码（从1开始）
        /// </summary>
        public int Page { get; set; } = 1;

        /// <summary>
        /// 每页条数
        /// </summary>
        public int Size { get; set; } = 15;

        /// <summary>
        /// 总数（由仓储查询时设置）
        /// </summary>
        public long TotalCount { get; set; }
    }
}

namespace SysaTro.Lib.Data.Abstractions
{
    public interface IUnitOfWork : IDisposable
    {
        void Commit();

        void Rollback();
    }

    /// <summary>
    /// Find 的查询结果
    /// </summary>
    public interface IEntityQuery<TEntity>
    {
        /// <summary>
        /// 第一条，无数据时为null
        /// </summary>
        Task<TEntity> FirstAsync();

        Task<IList<TEntity>> ToListAsync();

        Task<long> CountAsync();

        IEntityQuery<TEntity> OrderByDescending<TKey>(Expression<Func<TEntity, TKey>> key);
    }

    public interface IRepository<TEntity> where TEntity : class
    {
        Task<bool> AddAsync(TEntity entity, IUnitOfWork uow = null);

        Task<bool> AddAsync(List<TEntity> entities, IUnitOfWork uow = null);

        Task<TEntity> GetAsync(object id);

        Task<bool> UpdateAsync(TEntity entity, IUnitOfWork uow = null);

        Task<bool> DeleteAsync(object id, IUnitOfWork uow = null);

        Task<bool> SoftDeleteAsync(object id);

        Task<bool> ExistsAsync(Expression<Func<TEntity, bool>> where);

        IEntityQuery<TEntity> Find(Expression<Func<TEntity, bool>> where, bool noLock = true);
    }
}

namespace SysaTro.Lib.Data.Core.Entities
{
    /// <summary>
    /// 实体基类
    /// </summary>
    public abstract class Entity<TKey>
    {
        public TKey Id { get; set; }

        public DateTime CreatedTime { get; set; } = DateTime.Now;

        public DateTime? ModifiedTime { get; set; }

        public bool Deleted { get; set; }

        public DateTime? DeletedTime { get; set; }
    }

    /// <summary>
    /// 主键为long的实体
    /// </summary>
    public abstract class EntityBase : Entity<long>
    {
    }
}

namespace SysaTro.Lib.Data.Core
{
    /// <summary>
    /// 数据库上下文
    /// </summary>
    public abstract class DbContext
    {
        private readonly string _connectionString;

        protected DbContext(string connectionString)
        {
            _connectionString = connectionString;
        }

        public IDbConnection NewConnection() => new NpgsqlConnection(_connectionString);

        public IUnitOfWork NewUnitOfWork() => new UnitOfWork(NewConnection());
    }

    /// <summary>
    /// 工作单元：一个数据库事务，未提交的在Rollback或Dispose时回滚
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        public IDbConnection Connection { get; }

        public IDbTransaction Transaction { get; private set; }

        public UnitOfWork(IDbConnection connection)
        {
            Connection = connection;
            Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public void Commit()
        {
            Transaction?.Commit();
            Close();
        }

        public void Rollback()
        {
            Transaction?.Rollback();
            Close();
        }

        public void Dispose() => Rollback();

        private void Close()
        {
            Transaction?.Dispose();
            Transaction = null;
            Connection.Dispose();
        }
    }

    /// <summary>
    /// 仓储基类：表名为实体名去掉Entity，列名为属性名
    /// </summary>
    public abstract class RepositoryAbstract<TEntity> : IRepository<TEntity> where TEntity : class
    {
        private static readonly string Table = typeof(TEntity).Name.EndsWith("Entity") ? typeof(TEntity).Name[..^6] : typeof(TEntity).Name;
        private static readonly PropertyInfo IdProperty = typeof(TEntity).GetProperty("Id");
        private static readonly PropertyInfo CreatedTimeProperty = typeof(TEntity).GetProperty("CreatedTime");
        private static readonly string[] Columns = typeof(TEntity).GetProperties().Where(p => p.CanWrite && p.Name != "Id").Select(p => p.Name).ToArray();

        protected readonly DbContext DbContext;

        protected RepositoryAbstract(DbContext dbContext)
        {
            DbContext = dbContext;
        }

        private async Task<T> Execute<T>(IUnitOfWork uow, Func<IDbConnection, IDbTransaction, Task<T>> action)
        {
            if (uow is UnitOfWork unit) return await action(unit.Connection, unit.Transaction);
            using var con = DbContext.NewConnection();
            return await action(con, null);
        }

        private async Task<IEnumerable<TEntity>> LoadAsync()
        {
            using var con = DbContext.NewConnection();
            return await con.QueryAsync<TEntity>($"SELECT * FROM {Table} WHERE Deleted = false ORDER BY Id");
        }

        public async Task<bool> AddAsync(TEntity entity, IUnitOfWork uow = null)
        {
            var guidKey = IdProperty.PropertyType == typeof(Guid);
            if (guidKey && (Guid)IdProperty.GetValue(entity) == Guid.Empty) IdProperty.SetValue(entity, Guid.NewGuid());
            var columns = guidKey ? Columns.Append("Id").ToArray() : Columns;
            var sql = $"INSERT INTO {Table} ({string.Join(",", columns)}) VALUES ({string.Join(",", columns.Select(c => "@" + c))}) RETURNING Id";
            var id = await Execute(uow, (con, tran) => con.ExecuteScalarAsync(sql, entity, tran));
            if (!guidKey) IdProperty.SetValue(entity, Convert.ChangeType(id, IdProperty.PropertyType));
            return id != null;
        }

        public async Task<bool> AddAsync(List<TEntity> entities, IUnitOfWork uow = null)
        {
            foreach (var entity in entities)
            {
                if (!await AddAsync(entity, uow)) return false;
            }
            return true;
        }

        public async Task<TEntity> GetAsync(object id)
        {
            using var con = DbContext.NewConnection();
            return await con.QueryFirstOrDefaultAsync<TEntity>($"SELECT * FROM {Table} WHERE Id = @id AND Deleted = false", new { id });
        }

        public async Task<bool> UpdateAsync(TEntity entity, IUnitOfWork uow = null)
        {
            var sql = $"UPDATE {Table} SET {string.Join(",", Columns.Select(c => c + " = @" + c))} WHERE Id = @Id";
            return await Execute(uow, (con, tran) => con.ExecuteAsync(sql, entity, tran)) > 0;
        }

        public async Task<bool> DeleteAsync(object id, IUnitOfWork uow = null)
        {
            return await Execute(uow, (con, tran) => con.ExecuteAsync($"DELETE FROM {Table} WHERE Id = @id", new { id }, tran)) > 0;
        }

        public async Task<bool> SoftDeleteAsync(object id)
        {
            var sql = $"UPDATE {Table} SET Deleted = true, DeletedTime = @now WHERE Id = @id AND Deleted = false";
            return await Execute(null, (con, tran) => con.ExecuteAsync(sql, new { id, now = DateTime.Now }, tran)) > 0;
        }

        public async Task<bool> ExistsAsync(Expression<Func<TEntity, bool>> where)
        {
            return (await LoadAsync()).Any(where.Compile());
        }

        public IEntityQuery<TEntity> Find(Expression<Func<TEntity, bool>> where, bool noLock = true)
        {
            return new EntityQuery(this, where.Compile());
        }

        /// <summary>
        /// 分页查询：按条件筛选，设置总数，按创建时间倒序取一页
        /// </summary>
        protected async Task<IList<TEntity>> QueryAsync(QueryModel model, Func<TEntity, bool> where)
        {
            var rows = (await LoadAsync()).Where(where).ToList();
            model.TotalCount = rows.Count;
            return rows.OrderByDescending(r => CreatedTimeProperty.GetValue(r)).Skip((Math.Max(model.Page, 1) - 1) * model.Size).Take(model.Size).ToList();
        }

        private class EntityQuery : IEntityQuery<TEntity>
        {
            private readonly RepositoryAbstract<TEntity> _repository;
            private readonly Func<TEntity, bool> _where;
            private Func<IEnumerable<TEntity>, IEnumerable<TEntity>> _order = rows => rows;

            public EntityQuery(RepositoryAbstract<TEntity> repository, Func<TEntity, bool> where)
            {
                _repository = repository;
                _where = where;
            }

            private async Task<List<TEntity>> RowsAsync() => _order((await _repository.LoadAsync()).Where(_where)).ToList();

            public async Task<TEntity> FirstAsync() => (await RowsAsync()).FirstOrDefault();

            public async Task<IList<TEntity>> ToListAsync() => await RowsAsync();

            public async Task<long> CountAsync() => (await RowsAsync()).Count;

            public IEntityQuery<TEntity> OrderByDescending<TKey>(Expression<Func<TEntity, TKey>> key)
            {
                var order = _order;
                var compiled = key.Compile();
                _order = rows => order(rows).OrderByDescending(compiled);
                return this;
            }
        }
    }
}
