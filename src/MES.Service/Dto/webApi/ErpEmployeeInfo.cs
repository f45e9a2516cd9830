namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of an employee: its code, name and the number of its department.</summary>
public class ErpEmployeeInfo
{
    public string fNumber { get; set; }
    public string fName { get; set; }
    public string fDeptNumber { get; set; }
}
