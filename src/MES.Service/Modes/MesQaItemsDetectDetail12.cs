using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A result of an item (Pid) of the incoming inspection of a release: the judgement (Fstand) and what was found (FcheckResu).</summary>
[SugarTable("MES_QA_ITEMS_DETECT_DETAIL12")]
public class MesQaItemsDetectDetail12
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Pid { get; set; }
    public string ReleaseNo { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string UpdateBy { get; set; }
}
