namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a production line: its code and name.</summary>
public class ErpSb
{
    public string FNumber { get; set; }
    public string FName { get; set; }
}
