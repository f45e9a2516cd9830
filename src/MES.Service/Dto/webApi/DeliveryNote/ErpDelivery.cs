namespace MES.Service.Dto.webApi.DeliveryNote;

/// <summary>The ERP's withdrawal of a delivery note: its number.</summary>
public class ErpDelivery
{
    public string BillNo { get; set; }
}
