/*
 * Checks the pallet-type and tray endpoints: the distinct pallet list, adding pallet types and
 * trays with their refusals, looking up active trays and importing trays from an uploaded sheet.
 * Sheets are built in memory with MiniExcel, and trays are read back from the database by code.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using DORDEBEX_Model.Models.System;
using MiniExcelLibs;
using Xunit;

namespace ValvoTo.Tests
{
    [Collection("app")]
    public class PalletTrayTests
    {
        private readonly AppFactory _app;

        public PalletTrayTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// The add endpoints take the entity's fields under MainData.
        /// </summary>
        private static object Form(object mainData) => new { MainData = mainData };

        /// <summary>
        /// Puts Status and Message in one tuple so that a single assert checks both.
        /// </summary>
        private static (bool, string) Answer(Newtonsoft.Json.Linq.JToken answer) => ((bool)answer["Status"], (string)answer["Message"]);

        /// <summary>
        /// Gives null for a code that was never stored, which the import tests rely on.
        /// </summary>
        private Dt_traycodeinfo Tray(string code) => _app.Db(db => db.Set<Dt_traycodeinfo>().SingleOrDefault(x => x.traycode_code == code));

        /// <summary>
        /// An .xlsx file with the given header row and rows, uploaded as field fileInput.
        /// </summary>
        private static HttpContent Sheet(string[] header, params string[][] rows)
        {
            var stream = new MemoryStream();
            // Zip pairs each header with that row's cell. One dictionary per row makes MiniExcel
            // write the keys as the header row. The cells are strings, so a number reaches the
            // importer as text.
            stream.SaveAs(rows.Select(row => header.Zip(row).ToDictionary(x => x.First, x => (object)x.Second)).ToList());
            // The file travels in the form field fileInput. The no-file case below sends only a
            // field named note.
            return new MultipartFormDataContent { { new ByteArrayContent(stream.ToArray()), "fileInput", "trays.xlsx" } };
        }

        [Fact]
        public void SetCacheList_GivesEachStoredPairOnce()
        {
            // Two identical rows are seeded, and the answer must hold the pair once, so the list
            // is distinct over name and number.
            _app.Seed(new Dt_pallet { palletname = "胶托", palletnumber = 21 }, new Dt_pallet { palletname = "胶托", palletnumber = 21 });

            var pairs = _app.Post("Dt_pallet/SetCacheList")["Data"];

            Assert.Single(pairs, x => (string)x["palletname"] == "胶托" && (int)x["palletnumber"] == 21);
        }

        [Fact]
        public void AddPallet_SavesANewType()
        {
            // Id 0 marks a new row.
            Assert.True((bool)_app.Post("Dt_pallet/AddData", Form(new { Id = 0, palletname = "纸托", palletnumber = 31 }))["Status"]);

            Assert.Equal(31, _app.Db(db => db.Set<Dt_pallet>().Single(x => x.palletname == "纸托").palletnumber));
        }

        [Fact]
        public void AddPallet_RefusesATakenNumberBeforeATakenName_EmptyDataAndUnknownFields()
        {
            _app.Seed(new Dt_pallet { palletname = "铁托", palletnumber = 41 });

            // Name and number are both taken here, yet the number message comes back, so the
            // number is checked first.
            Assert.Equal((false, "已添加该类型编号！！！"), Answer(_app.Post("Dt_pallet/AddData", Form(new { palletname = "铁托", palletnumber = 41 }))));
            Assert.Equal((false, "已添加该类型名称！！！"), Answer(_app.Post("Dt_pallet/AddData", Form(new { palletname = "铁托", palletnumber = 42 }))));
            // An empty MainData is refused as missing input.
            Assert.Equal((false, "传参错误,参数不能为空"), Answer(_app.Post("Dt_pallet/AddData", Form(new { }))));
            // An unknown field is named in the refusal rather than ignored.
            Assert.Equal((false, "Dt_pallet没有字段[colour]"), Answer(_app.Post("Dt_pallet/AddData", Form(new { palletname = "x", colour = 1 }))));
        }

        [Fact]
        public void GetInCacheList_FindsOnlyAnActiveTray()
        {
            // Status 1 marks an active tray and 0 one not in use.
            _app.Seed(new Dt_traycodeinfo { traycode_code = "LIVE", traycode_staute = 1 }, new Dt_traycodeinfo { traycode_code = "IDLE", traycode_staute = 0 });

            // traycode_code goes in the query string, not the body.
            Assert.Equal("LIVE", (string)_app.Post("Sys_Traycodeinfo/GetInCacheList?traycode_code=LIVE")["traycode_code"]);
            // An idle tray and an unknown code both give an empty answer, which Post reads as
            // null.
            Assert.Null(_app.Post("Sys_Traycodeinfo/GetInCacheList?traycode_code=IDLE"));
            Assert.Null(_app.Post("Sys_Traycodeinfo/GetInCacheList?traycode_code=NONE"));
        }

        [Fact]
        public void AddTenantInfo_RegistersATrayAtStatusOne_AndRefusesAKnownCode()
        {
            // barcode becomes traycode_code and cacheNo becomes traycode_type, and the status is
            // set to 1.
            Assert.True((bool)_app.Post("Sys_Traycodeinfo/AddTenantInfo", Form(new { barcode = "TEN1", cacheNo = "5" }))["Status"]);

            Assert.Equal(("5", 1), (Tray("TEN1").traycode_type, Tray("TEN1").traycode_staute));
            Assert.Equal((false, "已有该托盘信息，请误重复新增"), Answer(_app.Post("Sys_Traycodeinfo/AddTenantInfo", Form(new { barcode = "TEN1", cacheNo = "6" }))));
        }

        [Fact]
        public void AddTray_SavesThroughTheForm_AndRefusesACodeKnownInAnyStatus()
        {
            // The form stores the status it is given, 0 here.
            Assert.True((bool)_app.Post("Sys_Traycodeinfo/AddData", Form(new { Id = 0, traycode_code = "FORM1", traycode_type = "2", traycode_staute = 0 }))["Status"]);

            Assert.Equal("2", Tray("FORM1").traycode_type);
            // FORM1 is stored at status 0 and still refused, so the check ignores status.
            Assert.Equal((false, "新增失败！！！已添加该托盘"), Answer(_app.Post("Sys_Traycodeinfo/AddData", Form(new { traycode_code = "FORM1", traycode_staute = 1 }))));
        }

        [Fact]
        public void Import_StoresEachRowWithItsPalletNumber()
        {
            // The sheet names the type by pallet name, and the import stores that pallet's
            // palletnumber as the tray type text.
            _app.Seed(new Dt_pallet { palletname = "钢托", palletnumber = 7 });

            var answer = _app.Post("Sys_Traycodeinfo/Import", Sheet(new[] { "托盘条码", "托盘类型" }, new[] { "XL1", "钢托" }, new[] { "XL2", "钢托" }));

            // Both rows are stored with type "7" and status 1.
            Assert.Equal((true, "导入成功"), Answer(answer));
            Assert.All(new[] { Tray("XL1"), Tray("XL2") }, tray => Assert.Equal(("7", 1), (tray.traycode_type, tray.traycode_staute)));
        }

        [Fact]
        public void Import_RefusesKnownCodesUnknownTypesMissingColumnsAndNoFile_StoringNothing()
        {
            _app.Seed(new Dt_pallet { palletname = "塑托", palletnumber = 8 }, new Dt_traycodeinfo { traycode_code = "XLOLD", traycode_staute = 1 });
            string[] header = { "托盘条码", "托盘类型" };

            // A code already stored is refused, and the message names it.
            Assert.Equal((false, "添加失败！已有该托盘条码：XLOLD，请勿重复添加！"), Answer(_app.Post("Sys_Traycodeinfo/Import", Sheet(header, new[] { "XLOLD", "塑托" }))));
            // XLGOOD is valid but XLBAD's type has no pallet. The whole sheet is refused and
            // XLGOOD is not stored either.
            Assert.Equal((false, "添加失败！托盘条码：XLBAD,未找到对应的类型"), Answer(_app.Post("Sys_Traycodeinfo/Import", Sheet(header, new[] { "XLGOOD", "塑托" }, new[] { "XLBAD", "木头" }))));
            Assert.Null(Tray("XLGOOD"));
            // Without the 托盘类型 column, the importer's message names it as missing.
            var missing = Answer(_app.Post("Sys_Traycodeinfo/Import", Sheet(new[] { "托盘条码" }, new[] { "XLNEW" })));
            Assert.False(missing.Item1);
            Assert.Contains("托盘类型", missing.Item2);
            // A request with no file gives Status true with a prompt, not a failure.
            Assert.Equal((true, "请选择上传的文件"), Answer(_app.Post("Sys_Traycodeinfo/Import", new MultipartFormDataContent { { new StringContent("x"), "note" } })));
        }
    }
}
