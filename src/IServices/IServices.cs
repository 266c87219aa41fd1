/*
 * Declares the service contracts that the controllers call. Each one extends IService<T> for its
 * entity, so every service carries the generic AddData and UpdateData, and most add their entity's
 * own operations. ISys_DictionaryListService adds nothing beyond that generic pair.
 */
using System.Collections.Generic;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_DTO.System;
using DORDEBEX_ISystemRepository;
using DORDEBEX_Model.Models;
using DORDEBEX_Model.Models.System;
using Microsoft.AspNetCore.Http;

namespace DORDEBEX_ISystemService
{
    public interface IDt_RepairService : IService<Dt_Repair>
    {
        WebResponseContent GetBarcodeMessage(string barocde);
        WebResponseContent UpdateBarcode(string barocde);
        WebResponseContent UpdateBarcoend(string barocde, int wcount, int selectvalue);
        WebResponseContent UpdateBarcoendwj(string barocde);
        PageGridData<Dt_Repair> GetPageData(PageDataOptions options);
        object NumberOverhauls();
    }

    public interface IDt_palletService : IService<Dt_pallet>
    {
        /// <summary>
        /// The pallet service also exposes its repository, so callers can reach the pallet table
        /// through it.
        /// </summary>
        IDt_palletRepository Repository { get; }
        WebResponseContent SetCacheList();
    }

    public interface ISys_TraycodeinfoService : IService<Dt_traycodeinfo>
    {
        Dt_traycodeinfo GetInCacheList(string traycode_code);
        WebResponseContent AddTenantInfo(SaveModel saveModel);
        WebResponseContent Import(List<IFormFile> files);
    }

    public interface ISys_DictionaryService : IService<Sys_Dictionary>
    {
        List<VueDictionaryDTO> GetVueDictionary(string[] dicNos);
    }

    public interface ISys_DictionaryListService : IService<Sys_DictionaryList>
    {
    }
}
