namespace MES.Service.Dto.@base;

/// <summary>What the app posts to check for an update: its platform and its own version.</summary>
public class UpdateCheckRequest
{
    public string platform { get; set; }
    public string version { get; set; }
}
