using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;
using Newtonsoft.Json;

namespace MES.Service.service.Warehouse;

/// <summary>Issuing: outbound bills (production picking bills among them), their items, the barcodes scanned for them,
/// their approval (stock out) and their reports to the ERP.</summary>
public class MesInvItemOutsManager : Repository<MesInvItemOuts>
{
    /// <summary>The prefix of outbound bill numbers (出库).</summary>
    private const string Prefix = "CK";
    private readonly Repository<MesInvItemOutItems> items = new();
    private readonly Repository<MesInvItemOutCDetails> details = new();
    private readonly MesInvItemStocksManager stocks = new();

    public MesInvItemOuts GetBill(string billNo) =>
        GetFirst(b => b.BillNo == billNo) ?? throw new Exception("出库单不存在: " + billNo);

    private MesInvItemOuts GetPick(string billNo)
    {
        var bill = GetBill(billNo);
        return bill.OutType == MesInvItemOuts.ProductionPick ? bill : throw new Exception("不是生产领料单: " + billNo);
    }

    /// <summary>The bills (the production picking bills only when asked), of the number when one is given, newest first.</summary>
    private IQueryable<MesInvItemOuts> Bills(WarehouseQuery query, bool picks)
    {
        var rows = AsQueryable();
        if (picks) rows = rows.Where(b => b.OutType == MesInvItemOuts.ProductionPick);
        if (!string.IsNullOrEmpty(query.BillNo)) rows = rows.Where(b => b.BillNo == query.BillNo);
        return rows.OrderByDescending(b => b.Id);
    }

    private static List<MesInvItemOuts> Page(IQueryable<MesInvItemOuts> rows, WarehouseQuery query) =>
        rows.Skip((query.PageIndex - 1) * query.PageSize).Take(query.PageSize).ToList();

    public List<MesInvItemOuts> GetProductionPick(WarehouseQuery query) => Bills(query, true).ToList();

    public (List<MesInvItemOuts>, int) GetProductionPickPage(WarehouseQuery query) =>
        (Page(Bills(query, true), query), Bills(query, true).Count());

    public List<MesInvItemOuts> GetPage(WarehouseQuery query) => Page(Bills(query, false), query);

    /// <summary>Approves a production picking bill: its scanned quantities go out of stock.</summary>
    public bool AuditProduction(WarehouseQuery query) => Approve(GetPick(query.BillNo));

    public bool Audit(WarehouseQuery query) => Approve(GetBill(query.BillNo));

    private bool Approve(MesInvItemOuts bill) => bill.Status == 1 ? throw new Exception("出库单已审核: " + bill.BillNo) : SetStatus(bill, 1);

    /// <summary>An approved bill may be un-approved until the receiving side has received any of its lines.</summary>
    public bool DeApproveBefore(WarehouseQuery query)
    {
        var bill = GetBill(query.BillNo);
        return bill.Status == 1 && !details.IsAny(d => d.Pid == bill.Id && d.ReceiveDate != null);
    }

    /// <summary>Takes the approval back: the scanned quantities go back into stock.</summary>
    public bool DeApprove(WarehouseQuery query) =>
        DeApproveBefore(query) ? SetStatus(GetBill(query.BillNo), 0) : throw new Exception("出库单不可反审核: " + query.BillNo);

    /// <summary>Sets the approval state, taking the bill's lines out of stock (1; refused past what a batch holds) or back in (0), batch by batch.</summary>
    private bool SetStatus(MesInvItemOuts bill, short status) => UseTran(() =>
    {
        Action<string, string, string, string, decimal> change = status == 1 ? stocks.TakeStock : stocks.AddStock;
        foreach (var batch in details.GetList(d => d.Pid == bill.Id).GroupBy(d => (d.ItemNo, d.LotNo, d.DepotSectionCode)))
            change(bill.BillNo, batch.Key.ItemNo, batch.Key.LotNo, batch.Key.DepotSectionCode, batch.Sum(d => d.Quantity));
        bill.Status = status;
        Update(bill);
    });

    /// <summary>After an approval or un-approval: the bill's self-inspection flag follows its approval state.</summary>
    public short SetNFlag(WarehouseQuery query)
    {
        var bill = GetBill(query.BillNo);
        bill.NFlag = bill.Status;
        Update(bill);
        return bill.NFlag;
    }

    /// <summary>The scanned barcode, when it may go out on the bill.</summary>
    public MesInvItemBarcodes ScanCode(WarehouseQuery query) => Check(GetBill(query.BillNo), query.Barcode);

    /// <summary>The barcode must exist, not be on an outbound bill yet, be of an item of the bill, have its quantity
    /// in stock (its item and batch in its section) and have passed QC.</summary>
    private MesInvItemBarcodes Check(MesInvItemOuts bill, string code)
    {
        var barcode = Context.Queryable<MesInvItemBarcodes>().FirstOrDefault(b => b.ItemBarcode == code) ?? throw new Exception("条码不存在: " + code);
        if (details.IsAny(d => d.ItemBarcode == code)) throw new Exception("条码已扫描: " + code);
        if (!items.IsAny(i => i.Pid == bill.Id && i.ItemNo == barcode.ItemNo)) throw new Exception("条码物料不在出库单上: " + code);
        var stock = stocks.GetFirst(s => s.ItemNo == barcode.ItemNo && s.LotNo == barcode.LotNo && s.DepotSectionCode == barcode.DepotSectionCode);
        if (stock == null || stock.Quantity < barcode.Quantity) throw new Exception("库存不足: " + code);
        return barcode.FcheckResu == MesQaItemsDetect01.Passed ? barcode : throw new Exception("条码未检验合格: " + code);
    }

    public List<MesInvItemOutCDetails> GetScanBarcode(WarehouseQuery query)
    {
        var bill = GetBill(query.BillNo);
        return details.GetList(d => d.Pid == bill.Id);
    }

    /// <summary>Saves the bill (made on its first save) with its items (an item saved again takes the new quantity)
    /// and its scanned barcodes, each checked as ScanCode checks it; an approved bill is refused.</summary>
    public bool SaveCombination(OutItemDto dto) => UseTran(() =>
    {
        var bill = GetFirst(b => b.BillNo == dto.BillNo);
        if (bill == null)
        {
            bill = new MesInvItemOuts { BillNo = dto.BillNo, OutType = dto.OutType, CreateBy = dto.UserNo, CreateDate = DateTime.Now };
            bill.Id = InsertReturnIdentity(bill);
        }
        if (bill.Status == 1) throw new Exception("出库单已审核: " + bill.BillNo);
        foreach (var item in dto.Items ?? new())
        {
            var row = items.GetFirst(i => i.Pid == bill.Id && i.ItemNo == item.ItemNo);
            if (row == null) items.Insert(new MesInvItemOutItems { Pid = bill.Id, ItemNo = item.ItemNo, Quantity = item.Quantity });
            else
            {
                row.Quantity = item.Quantity;
                items.Update(row);
            }
        }
        foreach (var code in dto.Barcodes ?? new())
        {
            var barcode = Check(bill, code);
            details.Insert(new MesInvItemOutCDetails
            {
                Pid = bill.Id, ItemBarcode = code, ItemNo = barcode.ItemNo, LotNo = barcode.LotNo,
                DepotSectionCode = barcode.DepotSectionCode, Quantity = barcode.Quantity
            });
        }
    });

    /// <summary>The next outbound bill number: CK + yyyyMMdd + a 4-digit serial.</summary>
    public string GetItemOutNo() => BillNumbers.Next(Prefix, AsQueryable().Select(b => b.BillNo));

    /// <summary>The highest outbound bill number issued so far (null before the first).</summary>
    public string GetMaxItemOutNo() =>
        AsQueryable().Select(b => b.BillNo).Where(n => n.StartsWith(Prefix)).OrderByDescending(n => n).FirstOrDefault();

    public List<MesInvItemOutItems> GetItems(WarehouseQuery query)
    {
        var bill = GetBill(query.BillNo);
        return items.GetList(i => i.Pid == bill.Id);
    }

    /// <summary>The bill's scanned lines summed per item.</summary>
    public object GetSumItem(WarehouseQuery query) => GetScanBarcode(query).GroupBy(d => d.ItemNo)
        .Select(g => new { ItemNo = g.Key, Quantity = g.Sum(d => d.Quantity) }).ToList();

    /// <summary>The stock of the bill's items that is left to issue, per batch and section, oldest batch first.</summary>
    public List<MesInvItemStocks> SelectMaterials(WarehouseQuery query)
    {
        var wanted = GetItems(query).Select(i => i.ItemNo).ToList();
        return stocks.GetList(s => s.Quantity > 0 && wanted.Contains(s.ItemNo)).OrderBy(s => s.ItemNo).ThenBy(s => s.LotNo).ToList();
    }

    /// <summary>Records the bill with its items and lines as a report owed to the ERP (a MessageCenter row, Result 0).</summary>
    public bool SaveMessageCenter(WarehouseQuery query) => Report(GetBill(query.BillNo), "MesInvItemOuts", query.UserNo);

    /// <summary>Records the production picking bill for the ERP, as SaveMessageCenter does.</summary>
    public bool SaveProductionMessageCenter(WarehouseQuery query) => Report(GetPick(query.BillNo), "ProductionPick", query.UserNo);

    private bool Report(MesInvItemOuts bill, string document, string userNo) => new MessageCenterManager().save(new MessageCenter
    {
        TableName = "MES_INV_ITEM_OUTS", Url = AppSettings.Get("ErpUrl") + document, Method = "POST",
        Data = JsonConvert.SerializeObject(new { bill, items = items.GetList(i => i.Pid == bill.Id), lines = details.GetList(d => d.Pid == bill.Id) }),
        Status = 1, Result = 0, DealWith = 0, CreateBy = userNo
    });
}
