/*
 * Maps a production order from the ERP to MES_PRODUCTION_ORDER, keyed by a database-assigned
 * identity Id.
 */
using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A production order from the ERP.</summary>
[SugarTable("MES_PRODUCTION_ORDER")]
public class ProductionOrder
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FBillNo { get; set; }
    public string ImageUrl { get; set; }
}
