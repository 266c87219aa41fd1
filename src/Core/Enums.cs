/*
 * Defines the warehouse's coded states and types as enums, and each member's Description holds its
 * display label. Task statuses are numbered by family: outbound in the 100s, inbound in the 200s
 * and AGV in the 300s. In each family the base value is new, base plus 10 is executing and base
 * plus 90 is finished. Order types follow the same split, with outbound types in the 100s and
 * inbound types in the 200s, so those stored codes show their family on their own.
 */
using System.ComponentModel;

namespace DORDEBEX_Core.Enums
{
    // The built-in lookup lists that Sys_DictionaryService.GetVueDictionary(string) offers; each
    // member's Description is the label the front end shows.

    public enum InboundStatusEnum
    {
        /// <summary>
        /// Inbound, outbound and OutStockStatus all run 0, 1, 2, so such a value alone doesn't tell
        /// which status it is.
        /// </summary>
        [Description("未开始")] NotStarted = 0,
        [Description("入库中")] Inbounding = 1,
        [Description("入库完成")] Finish = 2
    }

    public enum OutboundStatusEnum
    {
        [Description("未开始")] NotStarted = 0,
        [Description("出库中")] Outbounding = 1,
        [Description("出库完成")] Finish = 2
    }

    public enum OutOrderTypeEnum
    {
        [Description("生产出库")] Production = 100,
        [Description("调拨出库")] Allocate = 110,
        [Description("退货出库")] Return = 120
    }

    public enum InOrderTypeEnum
    {
        [Description("采购入库")] Purchase = 200,
        [Description("调拨入库")] Allocate = 210,
        [Description("退料入库")] Return = 220
    }

    public enum TaskTypeEnum
    {
        [Description("入库")] Inbound = 1,
        [Description("出库")] Outbound = 2,
        [Description("移库")] Relocation = 3,
        /// <summary>
        /// Repair is 4 here but 3 in StockChangeType, so the two enums can't be cast into each
        /// other by value.
        /// </summary>
        [Description("检修")] Repair = 4
    }

    public enum InTaskStatusEnum
    {
        [Description("新建入库任务")] InNew = 200,
        [Description("入库任务执行中")] InExecuting = 210,
        [Description("入库任务完成")] InFinish = 290
    }

    public enum OutTaskStatusEnum
    {
        [Description("新建出库任务")] OutNew = 100,
        [Description("出库任务执行中")] OutExecuting = 110,
        [Description("出库任务完成")] OutFinish = 190
    }

    public enum AGVTaskStatusEnum
    {
        [Description("新建AGV任务")] AGVNew = 300,
        [Description("AGV执行中")] AGVExecuting = 310,
        [Description("AGV任务完成")] AGVFinish = 390
    }

    /// <summary>
    /// Starts at 1, as TaskTypeEnum, CreateType and the material enums do, so an unset int field
    /// holding 0 is not a named member of any of these.
    /// </summary>
    public enum StockStatusEmun
    {
        [Description("组盘暂存")] Grouped = 1,
        [Description("入库确认")] InConfirmed = 2,
        [Description("出库锁定")] OutLocked = 3
    }

    public enum StockChangeType
    {
        [Description("入库")] Inbound = 1,
        [Description("出库")] Outbound = 2,
        [Description("检修")] Repair = 3
    }

    public enum CreateType
    {
        [Description("系统")] System = 1,
        [Description("手动")] Manual = 2
    }

    /// <summary>
    /// EnableEnum and EnableStatusEnum run opposite ways: 0 is disabled here but normal in
    /// EnableStatusEnum.
    /// </summary>
    public enum EnableEnum
    {
        [Description("禁用")] Disable = 0,
        [Description("启用")] Enable = 1
    }

    public enum EnableStatusEnum
    {
        [Description("正常")] Normal = 0,
        [Description("停用")] Stop = 1
    }

    public enum LocationStatusEnum
    {
        /// <summary>
        /// Free is 0, so a location whose status was never set reads as free.
        /// </summary>
        [Description("空闲")] Free = 0,
        [Description("锁定")] Lock = 1,
        [Description("有货")] InStock = 2
    }

    public enum LocationTypeEnum
    {
        [Description("普通货位")] Normal = 1,
        [Description("检修货位")] Repair = 2
    }

    public enum OrderDetailStatusEnum
    {
        [Description("新建")] New = 0,
        [Description("执行中")] Executing = 1,
        [Description("完成")] Over = 2
    }

    public enum OutStockStatus
    {
        [Description("已分配")] Assigned = 0,
        [Description("出库中")] Outbounding = 1,
        [Description("出库完成")] Finish = 2
    }

    public enum InventoryMaterialType
    {
        [Description("原料")] Raw = 1,
        [Description("成品")] Product = 2
    }

    public enum InventoryMaterialStatus
    {
        [Description("合格")] Qualified = 1,
        [Description("待检")] Pending = 2,
        [Description("不合格")] Unqualified = 3
    }
}
