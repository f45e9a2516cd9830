/*
 * Finds receipt bills by their number for the receiving code that approves and reports them.
 */
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The receipt bills (MES_INV_ITEM_INS).</summary>
public class MesInvItemInsManager : Repository<MesInvItemIns>
{
    /// <summary>
    /// Answers the first bill with that number; an unknown number throws instead of returning null.
    /// </summary>
    public MesInvItemIns GetBill(string billNo) =>
        GetFirst(b => b.BillNo == billNo) ?? throw new Exception("入库单不存在: " + billNo);
}
