namespace MES.Service.Dto.@base;

/// <summary>What the app posts to log in: the user's number and password.</summary>
public class LoginModel
{
    public string userID { get; set; }
    public string userPass { get; set; }
}
