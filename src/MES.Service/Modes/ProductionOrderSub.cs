using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a production order (Pid: the order's Id).</summary>
[SugarTable("MES_PRODUCTION_ORDER_SUB")]
public class ProductionOrderSub
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int Pid { get; set; }
}
