namespace MES.Service.Dto.webApi.DeliveryNote;

/// <summary>A barcode the ERP printed for a delivery note.</summary>
public class PrintBarcode
{
    public string BillNo { get; set; }
    public string Barcode { get; set; }
    public string ItemNo { get; set; }
    public decimal? Qty { get; set; }
}
