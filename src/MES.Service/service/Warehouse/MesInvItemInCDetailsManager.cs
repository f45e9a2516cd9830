using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;
using Newtonsoft.Json;

namespace MES.Service.service.Warehouse;

/// <summary>Receiving: the scanned barcodes of a receipt bill, its lines, its report to the ERP and its approval.</summary>
public class MesInvItemInCDetailsManager : Repository<MesInvItemInCDetails>
{
    private readonly MesInvItemInsManager bills = new();
    private readonly MesInvItemStocksManager stocks = new();
    private readonly Repository<MesInvItemBarcodes> barcodes = new();

    /// <summary>Approves the bill: each line's quantity goes into stock.</summary>
    public bool audit(WarehouseQuery query) => SetStatus(query, 1, "入库单已审核: ");

    /// <summary>Takes the approval back: each line's quantity comes out of stock again, refused past what a batch holds.</summary>
    public bool deApprove(WarehouseQuery query) => SetStatus(query, 0, "入库单未审核: ");

    private bool SetStatus(WarehouseQuery query, short status, string refused) => UseTran(() =>
    {
        var bill = bills.GetBill(query.BillNo);
        if (bill.Status == status) throw new Exception(refused + bill.BillNo);
        Action<string, string, string, string, decimal> change = status == 1 ? stocks.AddStock : stocks.TakeStock;
        foreach (var line in GetList(l => l.Pid == bill.Id))
            change(bill.BillNo, line.ItemNo, line.LotNo, line.DepotSectionCode, line.Quantity);
        bill.Status = status;
        bills.Update(bill);
    });

    /// <summary>The purchase warehouses: the depots that have sections to receive into.</summary>
    public object getPurchaseInventory(WarehouseQuery query) =>
        Context.Queryable<MesDepotSections>().Select(s => new { s.DepotCode, s.DepotName }).Distinct().ToList();

    /// <summary>A page of the received barcodes (of the bill and item when given), newest first, with their count.</summary>
    public (List<MesInvItemBarcodes>, int) GetInvItemInsList(WarehouseQuery query)
    {
        var rows = barcodes.AsQueryable();
        if (!string.IsNullOrEmpty(query.BillNo)) rows = rows.Where(b => b.BillNo == query.BillNo);
        if (!string.IsNullOrEmpty(query.ItemNo)) rows = rows.Where(b => b.ItemNo == query.ItemNo);
        return (rows.OrderByDescending(b => b.Id).Skip((query.PageIndex - 1) * query.PageSize).Take(query.PageSize).ToList(), rows.Count());
    }

    /// <summary>Saves the scanned barcodes into the section on the bill (made on its first save), adding each to its line
    /// of item, batch and section; a barcode already saved is refused.</summary>
    public bool SaveBarCodes(WarehouseQuery query) => UseTran(() =>
    {
        var section = new MesDepotSectionsManager().ScanInDepotSectionsName(query);
        var bill = bills.GetFirst(b => b.BillNo == query.BillNo);
        if (bill == null)
        {
            bill = new MesInvItemIns { BillNo = query.BillNo, CreateBy = query.UserNo, CreateDate = DateTime.Now };
            bill.Id = bills.InsertReturnIdentity(bill);
        }
        if (bill.Status == 1) throw new Exception("入库单已审核: " + bill.BillNo);
        foreach (var code in query.Barcodes)
        {
            if (barcodes.IsAny(b => b.ItemBarcode == code.ItemBarcode)) throw new Exception("条码已扫描: " + code.ItemBarcode);
            code.BillNo = bill.BillNo;
            code.DepotSectionCode = section.DepotSectionCode;
            code.FcheckResu = Context.Queryable<MesQaItemsDetect01>()
                .FirstOrDefault(r => r.BillNo == bill.BillNo && r.ItemNo == code.ItemNo && r.LotNo == code.LotNo)?.FcheckResu;
            barcodes.Insert(code);
            var line = GetFirst(l => l.Pid == bill.Id && l.ItemNo == code.ItemNo && l.LotNo == code.LotNo && l.DepotSectionCode == section.DepotSectionCode);
            if (line == null)
                Insert(new MesInvItemInCDetails
                    { Pid = bill.Id, ItemNo = code.ItemNo, LotNo = code.LotNo, DepotSectionCode = section.DepotSectionCode, Quantity = code.Quantity });
            else
            {
                line.Quantity += code.Quantity;
                Update(line);
            }
        }
    });

    /// <summary>Records the bill with its lines as a report owed to the ERP (a MessageCenter row, Result 0).</summary>
    public bool SaveMessageCenter(WarehouseQuery query)
    {
        var bill = bills.GetBill(query.BillNo);
        return new MessageCenterManager().save(new MessageCenter
        {
            TableName = "MES_INV_ITEM_INS", Url = AppSettings.Get("ErpUrl") + "MesInvItemIns", Method = "POST",
            Data = JsonConvert.SerializeObject(new { bill, lines = GetList(l => l.Pid == bill.Id) }),
            Status = 1, Result = 0, DealWith = 0, CreateBy = query.UserNo
        });
    }
}
