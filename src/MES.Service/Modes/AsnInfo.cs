using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The packing (ASN) info of a pallet: the shipping notice it goes out on, its item and quantity; one row a pallet.</summary>
[SugarTable("ASN_INFO")]
public class AsnInfo
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string PalletCode { get; set; }
    public string AsnNo { get; set; }
    public string ItemNo { get; set; }
    public decimal Quantity { get; set; }
}
