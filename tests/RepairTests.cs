/*
 * Checks the repair workflow through the host: reading a pallet's records per user, starting a
 * repair, recording a verdict, returning a pallet unchecked, paging and the seven-day count. The
 * asserted transitions move records from 10 to 11 to 14. Finishing deletes the pallet's task and
 * posts its station to AppFactory's listener, so tests read Stations to see it.
 */
using System;
using System.Linq;
using DORDEBEX_Model.Models.System;
using Xunit;

namespace ValvoTo.Tests
{
    [Collection("app")]
    public class RepairTests
    {
        private readonly AppFactory _app;

        public RepairTests(AppFactory app)
        {
            _app = app;
        }

        /// <summary>
        /// A default record at status-free station 1010, created by admin with count 5. Each test
        /// uses its own pallet code, which keeps it apart in the shared database.
        /// </summary>
        private static Dt_Repair Repair(string pallet, int status, string creater = "admin", string station = "1010", int count = 5) =>
            new Dt_Repair { Current_PalletCode = pallet, Current_Static = status, CreateSta = station, Creater = creater, Current_count = count, CreateDate = DateTime.Now };

        /// <summary>
        /// Ordered by Id, so records come back in seeding order.
        /// </summary>
        private Dt_Repair[] Stored(string pallet) => _app.Db(db => db.Set<Dt_Repair>().Where(x => x.Current_PalletCode == pallet).OrderBy(x => x.Id).ToArray());

        [Fact]
        public void GetBarcodeMessage_LabelsStationsInTheAnswerOnly_AndAWorkerSeesOnlyTheirOwn()
        {
            // scan-admin has DeptId 2, and scan-worker has DeptId 0, which limits a user to their
            // own records.
            _app.Seed(new Sys_User { UserName = "scan-admin", DeptId = 2 }, new Sys_User { UserName = "scan-worker", DeptId = 0 },
                Repair("SCAN", 10, "scan-worker", "1014"), Repair("SCAN", 11, "scan-admin", "1099"), Repair("SCAN", 14, "scan-worker"));

            var all = _app.Post("Dt_Repair/GetBarcodeMessage?barocde=SCAN", user: "scan-admin")["Data"];
            // The status-14 record is left out. Station 1014 is shown as 2号站台, while 1099 stays as
            // it is.
            Assert.Equal(new[] { "2号站台", "1099" }, all.Select(x => (string)x["CreateSta"]));
            // The label exists only in the answer: the stored row keeps 1014.
            Assert.Equal("1014", Stored("SCAN")[0].CreateSta);

            var own = _app.Post("Dt_Repair/GetBarcodeMessage?barocde=SCAN", user: "scan-worker")["Data"];
            // Of the worker's two records, only the one that is not at 14 comes back.
            Assert.Equal("scan-worker", (string)own.Single()["Creater"]);
        }

        [Fact]
        public void UpdateBarcode_MovesWaitingRecordsAndTasksTo11()
        {
            // The task is also at 10, so both the record and the task must move.
            _app.Seed(Repair("START", 10), Repair("START", 14), new Sys_CreateTask { Current_PalletCode = "START", Current_Static = 10, CreateSta = "1010" });

            Assert.True((bool)_app.Post("Dt_Repair/UpdateBarcode?barocde=START")["Status"]);

            // Only the record at 10 moves, and the one already at 14 stays.
            Assert.Equal(new[] { 11, 14 }, Stored("START").Select(x => x.Current_Static));
            Assert.Equal(11, _app.Db(db => db.Set<Sys_CreateTask>().Single(x => x.Current_PalletCode == "START").Current_Static));
        }

        [Fact]
        public void UpdateBarcoend_RecordsThePassGradesTheStockAndTellsTheController()
        {
            // Stock starts at Wlstatus 1 and weight 100, and the task holds station 1030.
            _app.Seed(Repair("PASS", 11), new Dt_StockInfo { PalletCode = "PASS", Wlstatus = 1, Materialweight = 100 },
                new Sys_CreateTask { Current_PalletCode = "PASS", Current_Static = 11, CreateSta = "1030" });

            // selectvalue 1 is the pass verdict, and wcount 3 is the amount recorded.
            Assert.True((bool)_app.Post("Dt_Repair/UpdateBarcoend?barocde=PASS&wcount=3&selectvalue=1")["Status"]);

            var repair = Stored("PASS").Single();
            // Outcome 合格, Current_alter set to wcount 3, status 14.
            Assert.Equal(("合格", 3, 14), (repair.Current_Outcome, repair.Current_alter, repair.Current_Static));
            Assert.NotNull(repair.Current_begin);
            var stock = _app.Db(db => db.Set<Dt_StockInfo>().Single(x => x.PalletCode == "PASS"));
            // Wlstatus goes from 1 to 2, and the weight becomes 100 − 3 = 97.
            Assert.Equal((2, 97m), (stock.Wlstatus, stock.Materialweight));
            Assert.False(_app.Db(db => db.Set<Sys_CreateTask>().Any(x => x.Current_PalletCode == "PASS")));
            // The station of the deleted task reached the listener.
            Assert.Contains("1030", _app.Stations);

            // A second call finds no record at 11 and fails, and the weight stays at 97 rather
            // than dropping again.
            Assert.False((bool)_app.Post("Dt_Repair/UpdateBarcoend?barocde=PASS&wcount=3&selectvalue=1")["Status"]);
            Assert.Equal(97m, _app.Db(db => db.Set<Dt_StockInfo>().Single(x => x.PalletCode == "PASS").Materialweight));
        }

        [Fact]
        public void UpdateBarcoend_AnyOtherVerdictIsAHalfRepairGradedFour_AndNoTaskChangesNothing()
        {
            _app.Seed(Repair("HALF", 11), new Dt_StockInfo { PalletCode = "HALF", Wlstatus = 1, Materialweight = 10 });

            // With no task the call fails, and neither the record nor the stock changes.
            Assert.False((bool)_app.Post("Dt_Repair/UpdateBarcoend?barocde=HALF&wcount=0&selectvalue=2")["Status"]);
            Assert.Equal((11, 1), (Stored("HALF").Single().Current_Static, _app.Db(db => db.Set<Dt_StockInfo>().Single(x => x.PalletCode == "HALF").Wlstatus)));

            _app.Seed(new Sys_CreateTask { Current_PalletCode = "HALF", Current_Static = 11, CreateSta = "1034" });
            // selectvalue 2: any value other than 1 gives 半检修 and Wlstatus 4.
            Assert.True((bool)_app.Post("Dt_Repair/UpdateBarcoend?barocde=HALF&wcount=0&selectvalue=2")["Status"]);

            Assert.Equal("半检修", Stored("HALF").Single().Current_Outcome);
            Assert.Equal(4, _app.Db(db => db.Set<Dt_StockInfo>().Single(x => x.PalletCode == "HALF").Wlstatus));
        }

        [Fact]
        public void UpdateBarcoendwj_ReturnsAWaitingPalletUnchecked_AndRefusesWhenNoneWaitsOrNoTaskIsThere()
        {
            // A record at 10 with count 8, and a task at station 1040.
            _app.Seed(Repair("BACK", 10, count: 8), new Sys_CreateTask { Current_PalletCode = "BACK", Current_Static = 10, CreateSta = "1040" });

            Assert.True((bool)_app.Post("Dt_Repair/UpdateBarcoendwj?barocde=BACK")["Status"]);

            var repair = Stored("BACK").Single();
            // Outcome 未检回库, Current_alter copied from count 8, status 14.
            Assert.Equal(("未检回库", 8, 14), (repair.Current_Outcome, repair.Current_alter, repair.Current_Static));
            Assert.False(_app.Db(db => db.Set<Sys_CreateTask>().Any(x => x.Current_PalletCode == "BACK")));
            Assert.Contains("1040", _app.Stations);

            // The record is now at 14, so nothing is waiting and the refusal message comes back.
            var again = _app.Post("Dt_Repair/UpdateBarcoendwj?barocde=BACK");
            Assert.Equal((false, "未检回库失败！"), ((bool)again["Status"], (string)again["Message"]));

            // A record at 10 without a task is refused and stays at 10.
            _app.Seed(Repair("LONE", 10));
            Assert.False((bool)_app.Post("Dt_Repair/UpdateBarcoendwj?barocde=LONE")["Status"]);
            Assert.Equal(10, Stored("LONE").Single().Current_Static);
        }

        [Fact]
        public void GetPageData_PagesAndSortsAllRecordsForAnAdmin()
        {
            // grid-admin created none of these rows, yet Total counts every record, so DeptId 1
            // sees all users' rows.
            _app.Seed(new Sys_User { UserName = "grid-admin", DeptId = 1 }, Repair("GRID", 10), Repair("GRID", 10), Repair("GRID", 10));
            // Every id, including other tests' rows, in descending order, for comparison with the
            // page.
            int[] ids = _app.Db(db => db.Set<Dt_Repair>().Select(x => x.Id).OrderByDescending(x => x).ToArray());

            // Page 2 of size 2, sorted by Id descending, holds the third and fourth largest ids.
            var page = _app.Post("Dt_Repair/GetPageData", new { Page = 2, Rows = 2, Sort = "Id", Order = "desc" }, "grid-admin");

            Assert.Equal(ids.Length, (int)page["Total"]);
            Assert.Equal(ids.Skip(2).Take(2), page["Rows"].Select(x => (int)x["Id"]));
        }

        [Fact]
        public void GetPageData_GivesAWorkerOnlyTheirOwnRows_EvenWithAQuoteInTheName()
        {
            // The quote in the name must not break the filter: only o'neil's row comes back.
            _app.Seed(new Sys_User { UserName = "o'neil", DeptId = 0 }, Repair("MINE", 10, "o'neil"), Repair("MINE", 10, "someone"));

            var page = _app.Post("Dt_Repair/GetPageData", new { Page = 1, Rows = 10 }, "o'neil");

            Assert.Equal(1, (int)page["Total"]);
            Assert.Equal("o'neil", (string)page["Rows"].Single()["Creater"]);
        }

        [Fact]
        public void NumberOverhauls_CountsAndSumsPassedRepairsPerDayForSevenDays()
        {
            // Counts are taken before seeding because other tests' rows may fall on these days.
            // The asserts compare differences.
            var before = _app.Post("Dt_Repair/NumberOverhauls")["TotalItem"];
            // 1 a.m. today keeps the time inside today's date.
            DateTime today = DateTime.Today.AddHours(1);
            Dt_Repair Done(DateTime day, string outcome, int alter) =>
                new Dt_Repair { Current_PalletCode = "DAYS", Current_Static = 14, Current_Outcome = outcome, Current_alter = alter, CreateDate = day };
            // Two passes fall within the seven days: today with alter 4, and two days ago with
            // alter 6. The 半检修 row and the pass eight days back are not counted.
            _app.Seed(Done(today, "合格", 4), Done(today.AddDays(-2), "合格", 6), Done(today, "半检修", 9), Done(today.AddDays(-8), "合格", 1));

            var after = _app.Post("Dt_Repair/NumberOverhauls")["TotalItem"];

            // Seven dates, oldest first and ending today, in MM-dd form.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => DateTime.Today.AddDays(i - 6).ToString("MM-dd")), after.Select(x => (string)x["Date"]));
            var added = after.Zip(before, (a, b) => ((int)a["Count"] - (int)b["Count"], (int)a["TotalAdjustment"] - (int)b["TotalAdjustment"]));
            // Index 4 is two days ago (count 1, sum 6), and index 6 is today (count 1, sum 4).
            Assert.Equal(new[] { (0, 0), (0, 0), (0, 0), (0, 0), (1, 6), (0, 0), (1, 4) }, added);
        }
    }
}
