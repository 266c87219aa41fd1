/*
 * Routes the lookup-list POST actions to ISys_DictionaryService and returns its answers unchanged.
 * AddData and UpdateData take the generic form's SaveModel, and GetVueDictionary takes the list
 * numbers to fetch.
 */
using System.Collections.Generic;
using DORDEBEX_Core;
using DORDEBEX_DTO.System;
using DORDEBEX_ISystemService;
using Microsoft.AspNetCore.Mvc;

namespace ValvoTo.Controllers
{
    [ApiController, Route("api/[controller]/[action]")]
    public class Sys_DictionaryController : ControllerBase
    {
        private readonly ISys_DictionaryService _service;

        public Sys_DictionaryController(ISys_DictionaryService service)
        {
            _service = service;
        }

        [HttpPost]
        public WebResponseContent AddData(SaveModel saveModel) => _service.AddData(saveModel);

        [HttpPost]
        public WebResponseContent UpdateData(SaveModel saveModel) => _service.UpdateData(saveModel);

        /// <summary>
        /// FromBody means the list numbers arrive as a bare JSON array in the request body.
        /// </summary>
        [HttpPost]
        public List<VueDictionaryDTO> GetVueDictionary([FromBody] string[] dicNos) => _service.GetVueDictionary(dicNos);
    }
}
