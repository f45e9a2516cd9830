namespace MES.Service.Modes.SentLaboratory;

/// <summary>A laboratory submission: its number and the items sent.</summary>
public class GetLaboratoryDetails
{
    public string ReleaseNo { get; set; }
    public List<MesQmsSampleCheck> Items { get; set; }
}
