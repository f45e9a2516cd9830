using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>
/// An XJ bill as the handheld posts it: the bill (Gid, 0 for a new one) and its header fields, the items to save
/// with it, the work orders to link to it, and the remarks to set on the bill, an item (Pid) or a product detail (Id).
/// getXjDetail02ById answers a product detail in it: Id, Pid, Gid, Fstand, FcheckResu, Remarks, UpdateBy.
/// </summary>
public class XJDto
{
    public decimal Gid { get; set; }
    public decimal Pid { get; set; }
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string LineNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string UpdateBy { get; set; }
    public List<QsQaItemXj01> Items { get; set; }
    public List<QsQaItemXjWorkno> worknos { get; set; }
}
