/*
 * Exposes the dictionary-list repository through the shared base service, adding only a Repository
 * property that returns the same instance.
 */
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_ISystemRepository;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models;

namespace ValvoTo
{
    public class Sys_DictionaryListService : ServiceBase<Sys_DictionaryList, ISys_DictionaryListRepository>, ISys_DictionaryListService
    {
        public Sys_DictionaryListService(ISys_DictionaryListRepository BaseDal) : base(BaseDal)
        {
        }

        public ISys_DictionaryListRepository Repository
        {
            get { return BaseDal; }
        }
    }
}
