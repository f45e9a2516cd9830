namespace MES.Service.Dto.webApi;

/// <summary>Make panelQuantity new panel barcodes for the work order (api/Barcode/generateBarcode).</summary>
public class GenerateBarcodeRequest
{
    public string workOrderNumber { get; set; }
    public int panelQuantity { get; set; }
    public string @operator { get; set; }
}

/// <summary>Confirm these barcodes of the work order (api/Barcode/confirmBarcode).</summary>
public class ConfirmBarcodeRequest
{
    public string workOrderNumber { get; set; }
    public List<string> barcodes { get; set; }
    public string @operator { get; set; }
}
