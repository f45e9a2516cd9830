using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Receiving against a receipt notice: the incoming-inspection requests of one bill number.</summary>
public class OpeningReceiptServer : Repository<MesQaItemsDetect01>
{
    /// <summary>The scanned barcode's item and batch must be on the notice and have passed QC, and the barcode not be received yet; answers the notice's line.</summary>
    public MesQaItemsDetect01 ScanInBarcodeQC(WarehouseQuery query)
    {
        if (Context.Queryable<MesInvItemBarcodes>().Any(b => b.ItemBarcode == query.Barcode)) throw new Exception("条码已扫描: " + query.Barcode);
        var line = GetFirst(r => r.BillNo == query.BillNo && r.ItemNo == query.ItemNo && r.LotNo == query.LotNo)
                   ?? throw new Exception("条码不在入库通知单上: " + query.Barcode);
        return line.FcheckResu == MesQaItemsDetect01.Passed ? line : throw new Exception("条码未检验合格: " + query.Barcode);
    }

    /// <summary>The notice: its items, batches, quantities and QC states.</summary>
    public List<MesQaItemsDetect01> GetForm(WarehouseQuery query) => GetList(r => r.BillNo == query.BillNo);
}
