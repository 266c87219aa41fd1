/*
 * Exposes the pallet repair records over HTTP. Each POST action at api/Dt_Repair/{action} hands
 * its arguments unchanged to the matching IDt_RepairService method and returns that result as is,
 * so the controller keeps no state and adds no checks.
 */
using DORDEBEX_Core;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models.System;
using Microsoft.AspNetCore.Mvc;

namespace ValvoTo.Controllers
{
    [ApiController, Route("api/[controller]/[action]")]
    public class Dt_RepairController : ControllerBase
    {
        private readonly IDt_RepairService _service;

        public Dt_RepairController(IDt_RepairService service)
        {
            _service = service;
        }

        [HttpPost]
        public WebResponseContent GetBarcodeMessage(string barocde) => _service.GetBarcodeMessage(barocde);

        [HttpPost]
        public WebResponseContent UpdateBarcode(string barocde) => _service.UpdateBarcode(barocde);

        /// <summary>
        /// Under ApiController, the simple parameters barocde, wcount and selectvalue bind from the
        /// query string.
        /// </summary>
        [HttpPost]
        public WebResponseContent UpdateBarcoend(string barocde, int wcount, int selectvalue) => _service.UpdateBarcoend(barocde, wcount, selectvalue);

        [HttpPost]
        public WebResponseContent UpdateBarcoendwj(string barocde) => _service.UpdateBarcoendwj(barocde);

        /// <summary>
        /// PageDataOptions is a complex type, so under ApiController it binds from the JSON body.
        /// </summary>
        [HttpPost]
        public PageGridData<Dt_Repair> GetPageData(PageDataOptions options) => _service.GetPageData(options);

        [HttpPost]
        public object NumberOverhauls() => _service.NumberOverhauls();
    }
}
