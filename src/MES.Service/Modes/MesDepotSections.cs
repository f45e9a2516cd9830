using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A depot section (storage location) of a depot (warehouse), found by its code.</summary>
[SugarTable("MES_DEPOT_SECTIONS")]
public class MesDepotSections
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string DepotSectionCode { get; set; }
    public string DepotSectionName { get; set; }
    public string DepotCode { get; set; }
    public string DepotName { get; set; }
}
