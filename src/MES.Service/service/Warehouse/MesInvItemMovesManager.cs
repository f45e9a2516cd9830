using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;
using Newtonsoft.Json;

namespace MES.Service.service.Warehouse;

/// <summary>Moves: scanned barcodes go from their depot section to another on a move bill; approving the bill moves their stock.</summary>
public class MesInvItemMovesManager : Repository<MesInvItemMoves>
{
    private readonly Repository<MesInvItemMoveDetails> lines = new();
    private readonly Repository<MesInvItemBarcodes> barcodes = new();
    private readonly MesInvItemStocksManager stocks = new();

    /// <summary>A new move bill number: YK + yyyyMMdd + serial.</summary>
    public string GetBillNo(WarehouseQuery query) => BillNumbers.Next("YK", AsQueryable().Select(b => b.BillNo));

    /// <summary>The scanned barcode, where it is now (its section is the move's from section); it must be in stock there.</summary>
    public MesInvItemBarcodes ScanInBarcode(WarehouseQuery query)
    {
        var code = barcodes.GetFirst(b => b.ItemBarcode == query.Barcode) ?? throw new Exception("条码不存在: " + query.Barcode);
        var stock = stocks.GetFirst(s => s.ItemNo == code.ItemNo && s.LotNo == code.LotNo && s.DepotSectionCode == code.DepotSectionCode);
        return (stock?.Quantity ?? 0) >= code.Quantity ? code : throw new Exception("条码不在库存中: " + query.Barcode);
    }

    /// <summary>The line that moves the scanned barcode into the section (DepotSectionCode): the section must exist, the barcode
    /// be in stock elsewhere and on no move bill that is not yet approved.</summary>
    public MesInvItemMoveDetails ScanMoveBarcode(WarehouseQuery query)
    {
        var to = new MesDepotSectionsManager().ScanInDepotSectionsName(query);
        var code = ScanInBarcode(query);
        if (code.DepotSectionCode == to.DepotSectionCode) throw new Exception("条码已在库位: " + to.DepotSectionCode);
        var open = AsQueryable().Where(b => b.Status == 0).Select(b => b.Id).ToList();
        if (lines.IsAny(l => l.ItemBarcode == code.ItemBarcode && open.Contains(l.Pid))) throw new Exception("条码已在移库单上: " + code.ItemBarcode);
        return new MesInvItemMoveDetails { ItemBarcode = code.ItemBarcode, ItemNo = code.ItemNo, LotNo = code.LotNo, Quantity = code.Quantity,
            FromSectionCode = code.DepotSectionCode, ToSectionCode = to.DepotSectionCode };
    }

    /// <summary>Saves the scanned barcodes (Barcodes) as lines moving into the section on the bill (made on its first save), and
    /// records the bill with its lines as a report owed to the ERP (a MessageCenter row, Result 0).</summary>
    public bool SaveMessageCenter(WarehouseQuery query) => UseTran(() =>
    {
        var bill = GetFirst(b => b.BillNo == query.BillNo);
        if (bill == null)
        {
            bill = new MesInvItemMoves { BillNo = query.BillNo, CreateBy = query.UserNo, CreateDate = DateTime.Now };
            bill.Id = InsertReturnIdentity(bill);
        }
        if (bill.Status == 1) throw new Exception("移库单已审核: " + bill.BillNo);
        foreach (var code in query.Barcodes)
        {
            var line = ScanMoveBarcode(new WarehouseQuery { Barcode = code.ItemBarcode, DepotSectionCode = query.DepotSectionCode });
            line.Pid = bill.Id;
            lines.Insert(line);
        }
        new MessageCenterManager().save(new MessageCenter
        {
            TableName = "MES_INV_ITEM_MOVES", Url = AppSettings.Get("ErpUrl") + "MesInvItemMoves", Method = "POST",
            Data = JsonConvert.SerializeObject(new { bill, lines = lines.GetList(l => l.Pid == bill.Id) }),
            Status = 1, Result = 0, DealWith = 0, CreateBy = query.UserNo
        });
    });

    /// <summary>Approves the listed bills (BillNos) together: each line's quantity leaves its from section and enters its to section, where its barcode now is.</summary>
    public bool Audit(WarehouseQuery query) => UseTran(() =>
    {
        foreach (var billNo in query.BillNos)
        {
            var bill = GetBill(billNo);
            if (bill.Status == 1) throw new Exception("移库单已审核: " + billNo);
            foreach (var line in lines.GetList(l => l.Pid == bill.Id))
            {
                stocks.TakeStock(billNo, line.ItemNo, line.LotNo, line.FromSectionCode, line.Quantity);
                stocks.AddStock(billNo, line.ItemNo, line.LotNo, line.ToSectionCode, line.Quantity);
                var code = barcodes.GetFirst(b => b.ItemBarcode == line.ItemBarcode);
                code.DepotSectionCode = line.ToSectionCode;
                barcodes.Update(code);
            }
            bill.Status = 1;
            Update(bill);
        }
    });

    /// <summary>A page of the move bills (whose number contains BillNo, when given), newest first.</summary>
    public List<MesInvItemMoves> GetPage(WarehouseQuery query)
    {
        var rows = AsQueryable();
        if (!string.IsNullOrEmpty(query.BillNo)) rows = rows.Where(b => b.BillNo.Contains(query.BillNo));
        return rows.OrderByDescending(b => b.Id).Skip((query.PageIndex - 1) * query.PageSize).Take(query.PageSize).ToList();
    }

    /// <summary>The lines of the bill.</summary>
    public List<MesInvItemMoveDetails> GetItems(WarehouseQuery query)
    {
        var bill = GetBill(query.BillNo);
        return lines.GetList(l => l.Pid == bill.Id);
    }

    private MesInvItemMoves GetBill(string billNo) => GetFirst(b => b.BillNo == billNo) ?? throw new Exception("移库单不存在: " + billNo);
}
