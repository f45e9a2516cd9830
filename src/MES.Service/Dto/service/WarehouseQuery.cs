using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>What the warehouse actions are posted: the fields each one reads.</summary>
public class WarehouseQuery
{
    public string BillNo { get; set; }
    public string Barcode { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotSectionCode { get; set; }
    public string UserNo { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
    /// <summary>The scanned barcodes to save (ItemBarcode, ItemNo, LotNo, Quantity).</summary>
    public List<MesInvItemBarcodes> Barcodes { get; set; }
    /// <summary>The bills to approve together (moves).</summary>
    public List<string> BillNos { get; set; }
}
