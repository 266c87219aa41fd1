using System;
using System.ComponentModel.DataAnnotations;
using Magicodes.ExporterAndImporter.Core;

namespace DORDEBEX_Model.Models.System
{
    /// <summary>
    /// A repair and inspection record of a pallet. Current_Static: 10 waiting, 11 being checked,
    /// 14 done.
    /// </summary>
    public class Dt_Repair
    {
        [Key]
        public int Id { get; set; }
        public string Current_PalletCode { get; set; }
        public int Current_Static { get; set; }
        /// <summary>
        /// The station the pallet came from.
        /// </summary>
        public string CreateSta { get; set; }
        public int Current_count { get; set; }
        public int Current_alter { get; set; }
        public string Current_Outcome { get; set; }
        public DateTime? Current_begin { get; set; }
        public string Creater { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }

    /// <summary>
    /// A task of the equipment controller for a pallet.
    /// </summary>
    public class Sys_CreateTask
    {
        [Key]
        public int Id { get; set; }
        public string Current_PalletCode { get; set; }
        public int Current_Static { get; set; }
        public string CreateSta { get; set; }
    }

    /// <summary>
    /// Stock on a pallet: its quality grade and weight.
    /// </summary>
    public class Dt_StockInfo
    {
        [Key]
        public int Id { get; set; }
        public string PalletCode { get; set; }
        public int Wlstatus { get; set; }
        public decimal Materialweight { get; set; }
    }

    /// <summary>
    /// A user; DeptId 0 marks a worker.
    /// </summary>
    public class Sys_User
    {
        [Key]
        public int User_Id { get; set; }
        public string UserName { get; set; }
        public int DeptId { get; set; }
    }

    /// <summary>
    /// A pallet type.
    /// </summary>
    public class Dt_pallet
    {
        [Key]
        public int Id { get; set; }
        public string palletname { get; set; }
        public int palletnumber { get; set; }
    }

    /// <summary>
    /// A tray code; traycode_type holds the pallet type's number, traycode_staute 1 marks it active.
    /// </summary>
    public class Dt_traycodeinfo
    {
        [Key]
        public int Id { get; set; }
        [ImporterHeader(Name = "托盘条码")]
        public string traycode_code { get; set; }
        [ImporterHeader(Name = "托盘类型")]
        public string traycode_type { get; set; }
        public int traycode_staute { get; set; }
        public DateTime traycode_createtime { get; set; }
    }
}
