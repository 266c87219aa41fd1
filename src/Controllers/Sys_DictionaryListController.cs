/*
 * Routes POSTs for the items of lookup lists to ISys_DictionaryListService. Its interface adds
 * nothing to IService, so both actions are the generic add and update from a SaveModel posted as
 * JSON.
 */
using DORDEBEX_Core;
using DORDEBEX_ISystemService;
using Microsoft.AspNetCore.Mvc;

namespace ValvoTo.Controllers
{
    [ApiController, Route("api/[controller]/[action]")]
    public class Sys_DictionaryListController : ControllerBase
    {
        private readonly ISys_DictionaryListService _service;

        public Sys_DictionaryListController(ISys_DictionaryListService service)
        {
            _service = service;
        }

        [HttpPost]
        public WebResponseContent AddData(SaveModel saveModel) => _service.AddData(saveModel);

        [HttpPost]
        public WebResponseContent UpdateData(SaveModel saveModel) => _service.UpdateData(saveModel);
    }
}
