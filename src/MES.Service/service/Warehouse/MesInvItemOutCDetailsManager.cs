using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The issued lines (MES_INV_ITEM_OUT_C_DETAILS) and their receipt by the receiving side.</summary>
public class MesInvItemOutCDetailsManager : Repository<MesInvItemOutCDetails>
{
    private readonly MesInvItemOutsManager bills = new();

    /// <summary>The lines of approved bills (of the bill when given) that the receiving side has not received yet.</summary>
    public List<MesInvItemOutCDetails> GetOutList(WarehouseQuery query) =>
        (from d in AsQueryable()
         join b in bills.AsQueryable() on d.Pid equals b.Id
         where b.Status == 1 && d.ReceiveDate == null && (string.IsNullOrEmpty(query.BillNo) || b.BillNo == query.BillNo)
         select d).ToList();

    /// <summary>The bills with lines awaiting receipt.</summary>
    public List<MesInvItemOuts> GetFormList(WarehouseQuery query)
    {
        var ids = GetOutList(query).Select(d => d.Pid).Distinct().ToList();
        return bills.GetList(b => ids.Contains(b.Id));
    }

    /// <summary>The receiving side (UserNo) has got the approved bill's lines awaiting receipt.</summary>
    public bool confirmReceipt(WarehouseQuery query) => UseTran(() =>
    {
        var bill = bills.GetBill(query.BillNo);
        if (bill.Status != 1) throw new Exception("出库单未审核: " + bill.BillNo);
        foreach (var line in GetList(d => d.Pid == bill.Id && d.ReceiveDate == null))
        {
            line.ReceiveBy = query.UserNo;
            line.ReceiveDate = DateTime.Now;
            Update(line);
        }
    });
}
