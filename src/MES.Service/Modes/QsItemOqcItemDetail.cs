using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// A result of an item (Pid) of an RKJ bill (Gid) on one sampled SN: the judgement (Fstand: 合格 pass, 让步 concession,
/// 不合格 fail) and what was found (FcheckResu).
/// </summary>
[SugarTable("QS_ITEM_OQC_ITEM_DETAIL")]
public class QsItemOqcItemDetail
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Pid { get; set; }
    public decimal Gid { get; set; }
    public string Sn { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string UpdateBy { get; set; }
}
