/*
 * Stores the warehouse entities through Entity Framework Core. WarehouseDbContext maps eight
 * entity types, and RepositoryBase gives one entity type its reads and writes over the shared
 * context. Every write attaches its rows, saves, then empties the change tracker, so no tracked
 * object carries over from one call to the next. QueryPage builds its SQL from the mapped table
 * name plus a caller's condition, and QueryDynamicDataBySql runs any SQL on the context's own
 * connection and returns plain dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using DORDEBEX_Model.Models;
using DORDEBEX_Model.Models.System;
using Microsoft.EntityFrameworkCore;
using SqlSugar;

namespace DORDEBEX_Core.BaseRepository
{
    public interface IUnitOfWorkManage
    {
    }

    /// <summary>
    /// The database: the tables are made from these entities at start.
    /// </summary>
    public class WarehouseDbContext : DbContext, IUnitOfWorkManage
    {
        public WarehouseDbContext(DbContextOptions<WarehouseDbContext> options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Each entity must be registered here to be in the model: for a type left out,
            // FindEntityType in QueryPage returns null and Set<T>() fails.
            modelBuilder.Entity<Dt_Repair>();
            modelBuilder.Entity<Sys_CreateTask>();
            modelBuilder.Entity<Dt_StockInfo>();
            modelBuilder.Entity<Sys_User>();
            modelBuilder.Entity<Dt_pallet>();
            modelBuilder.Entity<Dt_traycodeinfo>();
            modelBuilder.Entity<Sys_Dictionary>();
            modelBuilder.Entity<Sys_DictionaryList>();
        }
    }

    public interface IRepository<TEntity> where TEntity : class
    {
        List<TEntity> QueryData();
        List<TEntity> QueryData(Expression<Func<TEntity, bool>> where);
        TEntity QueryFirst(Expression<Func<TEntity, bool>> where);
        PageGridData<TEntity> QueryPage(string where, int pageIndex, int pageSize, Dictionary<string, OrderByType> orderBy);
        int AddData(TEntity entity);
        int AddData(List<TEntity> entities);
        int UpdateData(TEntity entity);
        int DeleteData(List<TEntity> entities);
        List<Dictionary<string, object>> QueryDynamicDataBySql(string sql, Dictionary<string, object> parameters);
    }

    /// <summary>
    /// Reads and writes one table. Rows are read untracked, and each write is saved at once.
    /// </summary>
    public class RepositoryBase<TEntity> : IRepository<TEntity> where TEntity : class
    {
        protected WarehouseDbContext Context { get; }

        public RepositoryBase(WarehouseDbContext context)
        {
            Context = context;
        }

        /// <summary>
        /// Rows from these queries are not attached to the context, so changing one does nothing
        /// until it is passed to UpdateData.
        /// </summary>
        protected IQueryable<TEntity> Entities => Context.Set<TEntity>().AsNoTracking();

        public List<TEntity> QueryData() => Entities.ToList();

        public List<TEntity> QueryData(Expression<Func<TEntity, bool>> where) => Entities.Where(where).ToList();

        public TEntity QueryFirst(Expression<Func<TEntity, bool>> where) => Entities.FirstOrDefault(where);

        /// <summary>
        /// One page of the rows that the SQL condition where selects, in the order given.
        /// </summary>
        public PageGridData<TEntity> QueryPage(string where, int pageIndex, int pageSize, Dictionary<string, OrderByType> orderBy)
        {
            // The table name comes from the model and is wrapped in double quotes, so it must
            // match the mapped name exactly.
            string sql = $"SELECT * FROM \"{Context.Model.FindEntityType(typeof(TEntity)).GetTableName()}\"";
            // where is appended as SQL text, not as a parameter; a null or empty where selects
            // every row.
            IQueryable<TEntity> query = Context.Set<TEntity>().FromSqlRaw(string.IsNullOrEmpty(where) ? sql : sql + " WHERE " + where).AsNoTracking();
            IOrderedQueryable<TEntity> ordered = null;
            // The first sort key becomes OrderBy or OrderByDescending and each later one a ThenBy,
            // in the dictionary's enumeration order. Example: {Name: Asc, Id: Desc} sorts by Name,
            // then by Id descending.
            foreach (var (name, type) in orderBy)
            {
                // EF.Property finds the column by the property's own name; GetPageDataSort
                // supplies that name rather than the posted spelling.
                Expression<Func<TEntity, object>> key = x => EF.Property<object>(x, name);
                ordered = ordered == null
                    ? (type == OrderByType.Desc ? query.OrderByDescending(key) : query.OrderBy(key))
                    : (type == OrderByType.Desc ? ordered.ThenByDescending(key) : ordered.ThenBy(key));
            }
            // With an empty orderBy the rows stay unsorted, so page contents follow whatever order
            // the database returns.
            query = ordered ?? query;
            // Total counts the whole filtered set before paging. pageIndex starts at 1, as
            // ValidatePageOptions keeps it: pageIndex 3 with pageSize 20 skips 40 rows and takes
            // rows 41 to 60.
            return new PageGridData<TEntity>
            {
                Total = query.Count(),
                Rows = query.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList()
            };
        }

        /// <summary>
        /// Add also marks the rows reachable through the entity's list property as added, so one
        /// save inserts a main row with its details.
        /// </summary>
        public int AddData(TEntity entity)
        {
            Context.Add(entity);
            return Save();
        }

        public int AddData(List<TEntity> entities)
        {
            Context.AddRange(entities);
            return Save();
        }

        public int UpdateData(TEntity entity)
        {
            // Update marks every property as modified, so the whole row is written, not only the
            // fields that changed.
            Context.Update(entity);
            return Save();
        }

        public int DeleteData(List<TEntity> entities)
        {
            Context.RemoveRange(entities);
            return Save();
        }

        /// <summary>
        /// Runs a query with named parameters and gives each row as column name and value.
        /// </summary>
        public List<Dictionary<string, object>> QueryDynamicDataBySql(string sql, Dictionary<string, object> parameters)
        {
            DbConnection connection = Context.Database.GetDbConnection();
            // The connection is opened through the context so that CloseConnection in the finally
            // block releases it even when the command or the reader throws.
            Context.Database.OpenConnection();
            try
            {
                using DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                foreach (var (name, value) in parameters ?? new Dictionary<string, object>())
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = name;
                    // ADO.NET sends DBNull.Value, not null, as SQL NULL.
                    parameter.Value = value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                var rows = new List<Dictionary<string, object>>();
                using DbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Each row becomes a dictionary keyed by column name, with database nulls
                    // given as C# null. Two result columns with the same name make ToDictionary
                    // throw.
                    rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, i => reader.IsDBNull(i) ? null : reader.GetValue(i)));
                }
                return rows;
            }
            finally
            {
                Context.Database.CloseConnection();
            }
        }

        private int Save()
        {
            int count = Context.SaveChanges();
            // Clearing the tracker detaches the saved rows. A later Add or Update of another
            // object with the same key then does not clash with one still tracked.
            Context.ChangeTracker.Clear();
            return count;
        }
    }
}
