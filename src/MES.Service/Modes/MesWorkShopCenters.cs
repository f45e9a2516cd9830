using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A workshop / work centre, pushed by the ERP and kept by its code (FNumber).</summary>
[SugarTable("MES_WORKSHOP_CENTERS")]
public class MesWorkShopCenters
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FNumber { get; set; }
    public string FName { get; set; }
}
