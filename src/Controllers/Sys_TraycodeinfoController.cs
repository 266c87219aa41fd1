/*
 * Exposes tray-code work as POST actions at api/Sys_Traycodeinfo/{action}: fetching one record by
 * traycode_code from the query string, two adds from the generic form, and an import of uploaded
 * files. Each call passes to ISys_TraycodeinfoService unchanged.
 */
using System.Collections.Generic;
using DORDEBEX_Core;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models.System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ValvoTo.Controllers
{
    [ApiController, Route("api/[controller]/[action]")]
    public class Sys_TraycodeinfoController : ControllerBase
    {
        private readonly ISys_TraycodeinfoService _service;

        public Sys_TraycodeinfoController(ISys_TraycodeinfoService service)
        {
            _service = service;
        }

        [HttpPost]
        public Dt_traycodeinfo GetInCacheList(string traycode_code) => _service.GetInCacheList(traycode_code);

        [HttpPost]
        public WebResponseContent AddTenantInfo(SaveModel saveModel) => _service.AddTenantInfo(saveModel);

        [HttpPost]
        public WebResponseContent AddData(SaveModel saveModel) => _service.AddData(saveModel);

        /// <summary>
        /// The uploads bind from multipart form data whose file fields are named fileInput.
        /// </summary>
        [HttpPost]
        public WebResponseContent Import(List<IFormFile> fileInput) => _service.Import(fileInput);
    }
}
