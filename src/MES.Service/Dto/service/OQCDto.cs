namespace MES.Service.Dto.service;

/// <summary>An OQC bill (Gid) as the handheld posts it for its items or the box numbers (BarCodes) checked, by CreateBy.</summary>
public class OQCDto
{
    public decimal Gid { get; set; }
    public List<string> BarCodes { get; set; }
    public string CreateBy { get; set; }
}
