using SqlSugar;

namespace MES.Service.model;

/// <summary>A row of the ERP's purchase table PURDHB, kept through its CRUD set.</summary>
[SugarTable("PURDHB")]
public class Purdhb
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    /// <summary>The ERP's document number.</summary>
    public string FBillNo { get; set; }
}
