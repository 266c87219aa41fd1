/*
 * Routes POSTs at api/Dt_pallet/SetCacheList and api/Dt_pallet/AddData straight to
 * IDt_palletService and returns the service's answer unchanged; AddData takes the generic form's
 * SaveModel from the JSON body.
 */
using DORDEBEX_Core;
using DORDEBEX_ISystemService;
using Microsoft.AspNetCore.Mvc;

namespace ValvoTo.Controllers
{
    [ApiController, Route("api/[controller]/[action]")]
    public class Dt_palletController : ControllerBase
    {
        private readonly IDt_palletService _service;

        public Dt_palletController(IDt_palletService service)
        {
            _service = service;
        }

        [HttpPost]
        public WebResponseContent SetCacheList() => _service.SetCacheList();

        [HttpPost]
        public WebResponseContent AddData(SaveModel saveModel) => _service.AddData(saveModel);
    }
}
