/*
 * Declares a repository contract for each entity over the generic IRepository. Two contracts add
 * queries of their own, and the repair contract also exposes the task and stock repositories.
 */
using System.Collections.Generic;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_IStockRepository;
using DORDEBEX_Model.Models;
using DORDEBEX_Model.Models.System;

namespace DORDEBEX_ISystemRepository
{
    public interface IDt_RepairRepository : IRepository<Dt_Repair>
    {
        /// <summary>
        /// Lets code that holds only the repair repository also work on tasks and stock. All three
        /// come from the same request.
        /// </summary>
        ISys_CreateTaskRepository _CreateTaskRepository { get; }
        IDt_StockInfoRepository _stockInfoRepository { get; }
    }

    public interface ISys_CreateTaskRepository : IRepository<Sys_CreateTask>
    {
    }

    public interface ISys_UserRepository : IRepository<Sys_User>
    {
        /// <summary>
        /// The user's department; 0 for a worker or an unknown user.
        /// </summary>
        int GetDeptId(string userName);
    }

    public interface IDt_palletRepository : IRepository<Dt_pallet>
    {
    }

    public interface ISys_TraycodeinfoRepository : IRepository<Dt_traycodeinfo>
    {
    }

    public interface ISys_DictionaryRepository : IRepository<Sys_Dictionary>
    {
        /// <summary>
        /// The dictionaries with these numbers, with their items when includeList is set.
        /// </summary>
        IEnumerable<Sys_Dictionary> GetDictionaries(IEnumerable<string> dicNos, bool includeList);
    }

    public interface ISys_DictionaryListRepository : IRepository<Sys_DictionaryList>
    {
    }
}

namespace DORDEBEX_IStockRepository
{
    /// <summary>
    /// Stock repository contract, placed in a namespace of its own apart from the system
    /// repositories.
    /// </summary>
    public interface IDt_StockInfoRepository : IRepository<Dt_StockInfo>
    {
    }
}
