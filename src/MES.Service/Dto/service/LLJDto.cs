using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>
/// An incoming-inspection (Llj) bill as the handheld posts it: the release it inspects and its header fields, the
/// items to save with it, the remarks to set on the bill (Gid) or an item (Pid), and the final conclusion
/// (FcheckResu) with who gave it (UpdateBy).
/// </summary>
public class LLJDto
{
    public decimal Gid { get; set; }
    public decimal Pid { get; set; }
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public string UpdateBy { get; set; }
    public List<MesQaItemsDetect02> Items { get; set; }
}
