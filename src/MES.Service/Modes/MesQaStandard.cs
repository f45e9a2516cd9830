using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// The inspection standard of an item number, a row per check item: what to check, against what standard, on how
/// many samples: a fixed SampleQty, or else SampleRate, the percentage of the work quantity. Every QC kind copies
/// the rows of the bill's item number into the items to check on its bill.
/// </summary>
[SugarTable("MES_QA_STANDARD")]
public class MesQaStandard
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ItemNo { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public decimal? SampleRate { get; set; }

    /// <summary>The samples to take from a work quantity: SampleQty, else SampleRate % of it rounded up; none without both.</summary>
    public decimal? SampleCount(decimal? workQty) =>
        SampleQty ?? (workQty == null || SampleRate == null ? null : Math.Ceiling(workQty.Value * SampleRate.Value / 100));
}
