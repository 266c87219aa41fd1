/*
 * Implements each repository on RepositoryBase over the shared WarehouseDbContext, adding only
 * what the interfaces declare beyond the base. Dt_RepairRepository receives the task and stock
 * repositories through its constructor and exposes them unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_IStockRepository;
using DORDEBEX_ISystemRepository;
using DORDEBEX_Model.Models;
using DORDEBEX_Model.Models.System;
using Microsoft.EntityFrameworkCore;

namespace DORDEBEX_SystemRepository
{
    public class Dt_RepairRepository : RepositoryBase<Dt_Repair>, IDt_RepairRepository
    {
        /// <summary>
        /// Receives the other two repositories from the container, so in one request all three work
        /// on the same context.
        /// </summary>
        public Dt_RepairRepository(WarehouseDbContext context, ISys_CreateTaskRepository createTaskRepository, IDt_StockInfoRepository stockInfoRepository) : base(context)
        {
            _CreateTaskRepository = createTaskRepository;
            _stockInfoRepository = stockInfoRepository;
        }

        public ISys_CreateTaskRepository _CreateTaskRepository { get; }
        public IDt_StockInfoRepository _stockInfoRepository { get; }
    }

    public class Sys_CreateTaskRepository : RepositoryBase<Sys_CreateTask>, ISys_CreateTaskRepository
    {
        public Sys_CreateTaskRepository(WarehouseDbContext context) : base(context)
        {
        }
    }

    public class Sys_UserRepository : RepositoryBase<Sys_User>, ISys_UserRepository
    {
        public Sys_UserRepository(WarehouseDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Takes the DeptId of the first row whose UserName matches. FirstOrDefault of an int gives
        /// 0 when nothing matches, so an unknown name reads the same as a user whose DeptId is 0.
        /// When names are duplicated, the row used is whichever the database returns first.
        /// </summary>
        public int GetDeptId(string userName) => Entities.Where(x => x.UserName == userName).Select(x => x.DeptId).FirstOrDefault();
    }

    public class Dt_palletRepository : RepositoryBase<Dt_pallet>, IDt_palletRepository
    {
        public Dt_palletRepository(WarehouseDbContext context) : base(context)
        {
        }
    }

    public class Sys_TraycodeinfoRepository : RepositoryBase<Dt_traycodeinfo>, ISys_TraycodeinfoRepository
    {
        public Sys_TraycodeinfoRepository(WarehouseDbContext context) : base(context)
        {
        }
    }

    public class Sys_DictionaryRepository : RepositoryBase<Sys_Dictionary>, ISys_DictionaryRepository
    {
        public Sys_DictionaryRepository(WarehouseDbContext context) : base(context)
        {
        }

        public IEnumerable<Sys_Dictionary> GetDictionaries(IEnumerable<string> dicNos, bool includeList)
        {
            // dicNos is captured into the query. EF Core turns Contains into an IN condition, so
            // an empty dicNos matches no rows.
            IQueryable<Sys_Dictionary> query = Entities.Where(x => dicNos.Contains(x.DicNo));
            // Include loads each dictionary's DicList in the same query, and only when includeList
            // is set. ToList runs the query here, so the caller gets loaded entities rather than a
            // query still open on the context.
            return (includeList ? query.Include(x => x.DicList) : query).ToList();
        }
    }

    public class Sys_DictionaryListRepository : RepositoryBase<Sys_DictionaryList>, ISys_DictionaryListRepository
    {
        public Sys_DictionaryListRepository(WarehouseDbContext context) : base(context)
        {
        }
    }
}

namespace DORDEBEX_StockRepository
{
    public class Dt_StockInfoRepository : RepositoryBase<Dt_StockInfo>, IDt_StockInfoRepository
    {
        public Dt_StockInfoRepository(WarehouseDbContext context) : base(context)
        {
        }
    }
}
