namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of an organisation: its code and name.</summary>
public class ErpOrganize
{
    public string FNumber { get; set; }
    public string FName { get; set; }
}
