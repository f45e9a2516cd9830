namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a department: its code and name.</summary>
public class ErpDepartment
{
    public string FNumber { get; set; }
    public string FName { get; set; }
}
