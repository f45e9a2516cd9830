namespace MES.Service.Dto.webApi.ZuHeRequestOrder;

/// <summary>Inspection requests to combine or release, by their release numbers.</summary>
public class ZuHeRequestsOrder
{
    public List<string> ComboSingle { get; set; }
}
