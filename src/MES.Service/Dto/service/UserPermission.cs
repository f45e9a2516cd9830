namespace MES.Service.Dto.service;

/// <summary>One RF function a user may open (a row of RF_PURVIEW).</summary>
public class UserPermission
{
    public string UserNo { get; set; }
    public string FunctionName { get; set; }
}
