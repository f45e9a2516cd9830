using SqlSugar;

namespace MES.Service.Modes.SentLaboratory;

/// <summary>An item that can be sent to the laboratory for testing.</summary>
[SugarTable("MES_QMS_SAMPLE_ITEM")]
public class MesQmsSampleItem
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
}
