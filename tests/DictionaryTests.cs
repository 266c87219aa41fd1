/*
 * Checks the dictionary endpoints through the running host: saving a dictionary with its items,
 * updating it, reading several for the front end and editing single items. Stored rows are read
 * back with Dictionary. The program's singleton cache is resolved from the host, so tests can
 * plant entries and see whether saves drop them.
 */
using System.Linq;
using DORDEBEX_Core.Caches;
using DORDEBEX_Model.Models;
using DORDEBEX_Model.Models.System;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ValvoTo.Tests
{
    [Collection("app")]
    public class DictionaryTests
    {
        private readonly AppFactory _app;
        private readonly ICacheService _cache;

        public DictionaryTests(AppFactory app)
        {
            _app = app;
            // The same singleton instance that the program's services use, so keys added here are
            // the ones they see.
            _cache = app.Services.GetRequiredService<ICacheService>();
        }

        /// <summary>
        /// Projects into a new object so that DicList is loaded by the query itself. Single fails
        /// the test if the number is missing or stored twice.
        /// </summary>
        private Sys_Dictionary Dictionary(string dicNo) =>
            _app.Db(db => db.Set<Sys_Dictionary>().Where(x => x.DicNo == dicNo).Select(x => new Sys_Dictionary { Dic_ID = x.Dic_ID, Config = x.Config, DicList = x.DicList }).Single());

        [Fact]
        public void AddData_SavesTheDictionaryWithItsItems_AndDropsItsCacheEntry()
        {
            // Planted under the dictionary number so the last assert shows that the save removed
            // it.
            _cache.Add("colour", "old");

            // Dic_ID 0 lets the database number the key, and the DetailData entries become the
            // dictionary's DicList.
            var answer = _app.Post("Sys_Dictionary/AddData", new
            {
                MainData = new { Dic_ID = 0, DicNo = "colour", Config = "{}" },
                DetailData = new[] { new { DicValue = "1", DicName = "红", OrderNo = 1 }, new { DicValue = "2", DicName = "蓝", OrderNo = 2 } }
            });

            Assert.True((bool)answer["Status"]);
            Assert.Equal(new[] { "红", "蓝" }, Dictionary("colour").DicList.OrderBy(x => x.OrderNo).Select(x => x.DicName));
            Assert.False(_cache.Exists("colour"));
        }

        [Fact]
        public void UpdateData_SavesTheChange_AndDropsItsCacheEntry()
        {
            _app.Seed(new Sys_Dictionary { DicNo = "size", Config = "old" });
            _cache.Add("size", "old");

            // Sent with the stored Dic_ID of the seeded row and a changed Config.
            var answer = _app.Post("Sys_Dictionary/UpdateData", new { MainData = new { Dic_ID = Dictionary("size").Dic_ID, DicNo = "size", Config = "new" } });

            Assert.True((bool)answer["Status"]);
            Assert.Equal("new", Dictionary("size").Config);
            Assert.False(_cache.Exists("size"));
        }

        [Fact]
        public void GetVueDictionary_GivesStoredAndSqlDictionariesThenTheBuiltInLists()
        {
            _app.Seed(new Sys_Dictionary
            {
                DicNo = "shape", Config = "cfg",
                DicList = new() { new Sys_DictionaryList { DicValue = "1", DicName = "圆", OrderNo = 1 }, new Sys_DictionaryList { DicValue = "2", DicName = "方", OrderNo = 2 } }
            },
            new Sys_Dictionary { DicNo = "palletTypes", Sql = "SELECT palletnumber AS key, palletname AS value FROM Dt_pallet WHERE palletnumber = 51" },
            new Dt_pallet { palletname = "竹托", palletnumber = 51 });

            // An empty list of numbers gives an empty answer, not the built-in lists.
            Assert.Empty(_app.Post("Sys_Dictionary/GetVueDictionary", new string[0]));
            // "unknown" has no row, so it must be left out rather than returned with no items.
            var lists = _app.Post("Sys_Dictionary/GetVueDictionary", new[] { "shape", "palletTypes", "unknown" });

            // Requested dictionaries come first in request order, then the built-in lists starting
            // with inboundState.
            Assert.Equal(new[] { "shape", "palletTypes", "inboundState" }, lists.Take(3).Select(x => (string)x["DicNo"]));
            Assert.DoesNotContain(lists, x => (string)x["DicNo"] == "unknown");
            Assert.Equal("cfg", (string)lists[0]["Config"]);
            // Items come in descending OrderNo: 方 (2) before 圆 (1).
            Assert.Equal(new[] { "2:方", "1:圆" }, lists[0]["Data"].Select(x => $"{x["key"]}:{x["value"]}"));
            // The Sql dictionary's query supplies the key and value columns, and its WHERE keeps
            // only pallet 51.
            Assert.Equal("51:竹托", lists[1]["Data"].Select(x => $"{x["key"]}:{x["value"]}").Single());
            // The count minus the two requested dictionaries, which leaves 17 built-in lists.
            Assert.Equal(17, lists.Count() - 2);
            // Entry 1 of inboundState has key 1.
            Assert.Equal("1:入库中", $"{lists[2]["Data"][1]["key"]}:{lists[2]["Data"][1]["value"]}");
            // Reading caches both a requested number and a built-in list such as
            // InventoryMaterialStatus.
            Assert.True(_cache.Exists("shape") && _cache.Exists("InventoryMaterialStatus"));
        }

        [Fact]
        public void DictionaryItems_AreAddedAndChangedThroughTheGenericService()
        {
            _app.Seed(new Sys_Dictionary { DicNo = "weight" });
            int dicId = Dictionary("weight").Dic_ID;

            // Items are added through the generic AddData, with Dic_ID linking them to the seeded
            // dictionary.
            Assert.True((bool)_app.Post("Sys_DictionaryList/AddData", new { MainData = new { DicList_ID = 0, Dic_ID = dicId, DicValue = "1", DicName = "轻", OrderNo = 1 } })["Status"]);
            int itemId = Dictionary("weight").DicList.Single().DicList_ID;
            // Only DicName is sent. The assert below shows that DicValue and OrderNo are kept.
            Assert.True((bool)_app.Post("Sys_DictionaryList/UpdateData", new { MainData = new { DicList_ID = itemId, DicName = "重" } })["Status"]);

            var item = Dictionary("weight").DicList.Single();
            Assert.Equal(("1", "重", 1), (item.DicValue, item.DicName, item.OrderNo));
        }
    }
}
