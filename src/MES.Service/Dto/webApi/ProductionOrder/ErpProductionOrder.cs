namespace MES.Service.Dto.webApi.ProductionOrder;

/// <summary>The ERP's production order: its bill number and the URL of its image.</summary>
public class ErpProductionOrder
{
    public string FBillNo { get; set; }
    public string ImageUrl { get; set; }
}
