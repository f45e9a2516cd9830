using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item (料号): its number and name. The patrol inspection offers the items made on a line (its kanban).</summary>
[SugarTable("MES_ITEMS")]
public class MesItems
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
}
