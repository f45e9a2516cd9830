namespace MES.Service.Dto.webApi.DeliveryNote;

/// <summary>The answer for one pushed barcode: whether it was saved, and why not.</summary>
public class ReturnBarcode
{
    public string BillNo { get; set; }
    public string Barcode { get; set; }
    public bool Success { get; set; }
    public string Message { get; set; }
}
