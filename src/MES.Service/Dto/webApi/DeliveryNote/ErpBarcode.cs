namespace MES.Service.Dto.webApi.DeliveryNote;

/// <summary>The ERP's withdrawal of a printed barcode: the note's number and the barcode.</summary>
public class ErpBarcode
{
    public string BillNo { get; set; }
    public string Barcode { get; set; }
}
