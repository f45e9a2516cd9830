namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a workshop / work centre: its code and name.</summary>
public class ErpWorkShopCenters
{
    public string FNumber { get; set; }
    public string FName { get; set; }
}
