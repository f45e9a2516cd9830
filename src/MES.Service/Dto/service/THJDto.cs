using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>A THJ bill as the handheld posts it: the bill (Gid, 0 for a new one), its header fields and the items to save with it.</summary>
public class THJDto
{
    public decimal Gid { get; set; }
    public string ReleaseNo { get; set; }
    public string ReturnType { get; set; }
    public string ReturnNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public List<QsItemThjItem> Items { get; set; }
}
