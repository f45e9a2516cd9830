using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A drawing recorded for an item: its file id at the PLM document server and its file name.</summary>
[SugarTable("MES_PLM_DRAWING")]
public class PlmDrawing
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ItemNo { get; set; }
    public string FileId { get; set; }
    public string FName { get; set; }
}
