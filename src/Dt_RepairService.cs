/*
 * Drives a scan-based repair workflow for repair records and their linked creation tasks, both
 * keyed by pallet code. GetBarcodeMessage lists records at status 10 or 11. UpdateBarcode moves
 * records and tasks from 10 to 11. UpdateBarcoend (started pallets) or UpdateBarcoendwj
 * (never-started pallets) then set records to 14, delete every task for the pallet and post the
 * first task's station code to the configured endpoint. Only UpdateBarcoend adjusts stock rows.
 * GetPageData and NumberOverhauls feed the grid and a seven-day chart, and a department id of 0
 * limits the caller to records they created.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models.System;
using System.Linq;
using DORDEBEX_ISystemRepository;
using DORDEBEX_Model.Models;
using DORDEBEX_Core.BaseRepository;
using System.Data;
using DORDEBEX_DTO;
using SqlSugar;
using Newtonsoft.Json;
using System.Data.Common;
using Magicodes.ExporterAndImporter.Excel;
using Microsoft.AspNetCore.Http;
using DORDEBEX_Model;
using DORDEBEX_Core.Helper;
using Newtonsoft.Json.Linq;
using DORDEBEX_IStockRepository;
using Microsoft.Extensions.Configuration;

namespace ValvoTo
{
    public class Dt_RepairService : ServiceBase<Dt_Repair, IDt_RepairRepository>, IDt_RepairService
    {
        public readonly ISys_UserRepository _UserRepository;
        /// <summary>
        /// Endpoint read from the "ToWcsWriteBrplc" configuration key each time a service instance
        /// is created; both return-to-store methods post the station code to it.
        /// </summary>
        public string ToWcsWriteBrplc = AppSettings.Configuration["ToWcsWriteBrplc"];
        public Dt_RepairService(IDt_RepairRepository BaseDal,ISys_UserRepository userRepository) : base(BaseDal)
        {
            _UserRepository = userRepository;
        }
        public IDt_RepairRepository Repository
        {
            get { return BaseDal; }
        }

        //---------------------------------------界面方法---------------------------------------
        #region 界面方法
        /// <summary>
        /// 移动端根据扫描托盘条码获取对应数据
        /// </summary>
        /// <param name="barocde"></param>
        /// <returns></returns>
        public WebResponseContent GetBarcodeMessage(string barocde) {
            //获取条件的数据对象
            List<Dt_Repair> repairs = BaseDal.QueryData(x => x.Current_PalletCode == barocde && (x.Current_Static == 10 || x.Current_Static == 11)).ToList();
            //获取对应单子的来源站台别名
            foreach (var barcodeMessage in repairs) {
                string stationCode = barcodeMessage.CreateSta;
                // Only the eight listed station codes are swapped for display names, and any other
                // code is returned as stored; only the returned objects change, since no update
                // call is made here.
                switch (stationCode) {
                    case "1010":barcodeMessage.CreateSta = "1号站台";break;
                    case "1014":barcodeMessage.CreateSta = "2号站台";break;
                    case "1020":barcodeMessage.CreateSta = "3号站台";break;
                    case "1024":barcodeMessage.CreateSta = "4号站台";break;
                    case "1030":barcodeMessage.CreateSta = "5号站台";break;
                    case "1034":barcodeMessage.CreateSta = "6号站台";break;
                    case "1040":barcodeMessage.CreateSta = "7号站台";break;
                    case "1044":barcodeMessage.CreateSta = "8号站台";break;
                }
            }
            // A department id of 0 restricts the result to records whose Creater is the current
            // user; any other id sees every matching record.
            int deptId = _UserRepository.GetDeptId(App.User.UserName);
            if (deptId == 0)
            {
                repairs = repairs.Where(x => x.Creater == App.User.UserName).ToList();
            }
            return WebResponseContent.Instance.OK(null, repairs);
        }
        /// <summary>
        /// 根据托盘路载开始扫描
        /// </summary>
        /// <param name="barocde"></param>
        /// <returns></returns>
        public WebResponseContent UpdateBarcode(string barocde)
        {
            // Only records still at status 10 are moved to 11, so scanning a pallet that is
            // already started changes nothing and still returns OK.
            List<Dt_Repair> repairs = BaseDal.QueryData(x => x.Current_PalletCode == barocde && x.Current_Static == 10).ToList();
            foreach (var barcodeMessage in repairs) {
                barcodeMessage.ModifyDate = DateTime.Now;
                barcodeMessage.Current_Static = 11;
                BaseDal.UpdateData(barcodeMessage);
            }
            // Tasks for the same pallet at status 10 are moved to 11 as well, keeping them in step
            // with the repair records.
            List<Sys_CreateTask> createTask = BaseDal._CreateTaskRepository.QueryData(x => x.Current_PalletCode == barocde && x.Current_Static==10).ToList();
            foreach (var createTask_ in createTask) {
                createTask_.Current_Static=11;
                BaseDal._CreateTaskRepository.UpdateData(createTask_);
            }

            return WebResponseContent.Instance.OK();
        }

        /// <summary>
        /// Finishes a started pallet: selectvalue 1 gives the first outcome text and stock Wlstatus
        /// 2, and any other value gives the second text and Wlstatus 4; wcount is stored on each
        /// record and subtracted from stock weight.
        /// </summary>
        public WebResponseContent UpdateBarcoend(string barocde, int wcount, int selectvalue)
        {
            try {
                List<Dt_Repair> repairs = BaseDal.QueryData(x => x.Current_PalletCode == barocde && x.Current_Static==11).ToList();
                // Tasks are loaded whatever their status, unlike the records, which must be at 11.
                List<Sys_CreateTask> createTask = BaseDal._CreateTaskRepository.QueryData(x => x.Current_PalletCode == barocde).ToList();
                // Nothing is changed unless a record waits at 11 and a task holds the station, so
                // a second finish neither reduces the stock again nor leaves the pallet half done.
                if (repairs.Count == 0 || createTask.Count == 0)
                {
                    return WebResponseContent.Instance.Error("检修回库失败！");
                }
                foreach (var barcodeMessage in repairs)
                {
                    barcodeMessage.Current_begin = DateTime.Now;
                    barcodeMessage.Current_Outcome=selectvalue==1? "合格": "半检修";
                    barcodeMessage.Current_alter = wcount;
                    barcodeMessage.Current_Static = 14;
                    BaseDal.UpdateData(barcodeMessage);
                }
                //修改质量等级 && 修改原数量
                if (wcount >=0)
                {
                    // Reached only when wcount is zero or more; a negative count is still written
                    // to the records but leaves stock untouched. Example: weight 50 with wcount 3
                    // becomes 47.
                    List<Dt_StockInfo> stockInfos = BaseDal._stockInfoRepository.QueryData(x => x.PalletCode == barocde).ToList();
                    foreach (var stockInfo in stockInfos)
                    {
                        stockInfo.Wlstatus = selectvalue == 1 ? 2 : 4;
                        stockInfo.Materialweight = stockInfo.Materialweight - wcount;
                        BaseDal._stockInfoRepository.UpdateData(stockInfo);
                    }
                }

                // All tasks for the pallet are deleted before the controller is notified; the
                // station is then read from the first loaded task.
                BaseDal._CreateTaskRepository.DeleteData(createTask);
                HttpHelper.Post<WebResponseContent>(ToWcsWriteBrplc, createTask[0].CreateSta, "入库任务下发");
                return WebResponseContent.Instance.OK();
            }
            catch (Exception) {
                // The exception is swallowed and a bare error is returned, whereas
                // UpdateBarcoendwj passes the message back.
                return WebResponseContent.Instance.Error();
            }
        }

        //未检的
        public WebResponseContent UpdateBarcoendwj(string barocde)
        {
            try
            {
                // Handles pallets that were never started: only records still at 10 qualify, so a
                // pallet already moved to 11 gets the error below.
                List<Dt_Repair> repairs = BaseDal.QueryData(x => x.Current_PalletCode == barocde && x.Current_Static == 10 && x.Current_Static != 11).ToList();
                List<Sys_CreateTask> createTask = BaseDal._CreateTaskRepository.QueryData(x => x.Current_PalletCode == barocde).ToList();
                if(repairs.Count==0 || createTask.Count==0)
                {
                    return WebResponseContent.Instance.Error("未检回库失败！");
                }
                foreach (var barcodeMessage in repairs)
                {
                    barcodeMessage.Current_begin = DateTime.Now;
                    barcodeMessage.Current_Outcome = "未检回库";
                    // The changed count is set to the record's full count, and stock rows are not
                    // touched on this path.
                    barcodeMessage.Current_alter = barcodeMessage.Current_count;
                    barcodeMessage.Current_Static = 14;
                    BaseDal.UpdateData(barcodeMessage);
                }
                BaseDal._CreateTaskRepository.DeleteData(createTask);
                HttpHelper.Post<WebResponseContent>(ToWcsWriteBrplc, createTask[0].CreateSta, "入库任务下发");
                return WebResponseContent.Instance.OK();
            }
            catch (Exception ex)
            {
                return WebResponseContent.Instance.Error(ex.Message);
            }
        }
        #endregion
        //初始化检测界面方法
        public virtual PageGridData<Dt_Repair> GetPageData(PageDataOptions options)
        {

            // The filter string starts as whatever ValidatePageOptions builds from the request
            // options against the entity properties.
            string where = options.ValidatePageOptions(TProperties);
            //判断是不是worker
            int deptId = _UserRepository.GetDeptId(App.User.UserName);
            if (deptId == 0)
            {
                // Single quotes in the user name are doubled before the name is spliced into the
                // filter text.
                string userName = App.User.UserName?.Replace("'", "''");
                // An existing filter gets the creator condition appended with "and"; an empty
                // filter becomes just the bracketed creator condition.
                if (where != "")
                {
                    where = where + " and Creater='" + userName + "'";
                }
                else
                {
                    where = where + "(Creater='" + userName + "')";
                }
            }
            Dictionary<string, OrderByType> sort = options.GetPageDataSort(TProperties);
            PageGridData<Dt_Repair> result = new PageGridData<Dt_Repair>();

            result = BaseDal.QueryPage(where, options.Page, options.Rows, sort);
            return result;
        }
        public object NumberOverhauls()
        {
            var startDate = DateTime.Today.AddDays(-7);
            var today = DateTime.Today;

            // Seven day buckets run from today back to six days ago; Reverse below puts the oldest
            // first, so the chart reads day -6 through today.
            var dates = Enumerable.Range(0, 7)
                .Select(offset => today.AddDays(-offset));

            // All candidate records are loaded in one query, and each bucket below is filtered in
            // memory from this list.
            var repairs = BaseDal.QueryData(x => x.CreateDate >= startDate && x.CreateDate < today.AddDays(1)).ToList();

            // For each day, counts records at status 14 with the pass outcome and sums their
            // Current_alter; a day with none gives 0 and 0.
            var result = dates.Reverse().Select(date => new {
                Date = date.ToString("MM-dd"),
                Count = repairs.Count(x => x.CreateDate >= date
                                        && x.CreateDate < date.AddDays(1)
                                        && x.Current_Static == 14
                                        && x.Current_Outcome == "合格"),
                TotalAdjustment = repairs.Where(x => x.CreateDate >= date
                                                && x.CreateDate < date.AddDays(1)
                                                && x.Current_Static == 14
                                                && x.Current_Outcome == "合格")
                                   .Sum(x => x.Current_alter)
            })
            .ToList();

            // The list is wrapped under TotalItem for the caller.
            var output = new { TotalItem = result };

            return output;
        }
    }
}
