using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A middle box stacked on a pallet (栈板); a box is on one pallet at most.</summary>
[SugarTable("MES_PALLET_BINDING")]
public class MesPalletBinding
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string PalletCode { get; set; }
    public string BoxCode { get; set; }
}
