using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A barcode packed in a middle box (中箱); a barcode is in one box at most.</summary>
[SugarTable("MES_MIDDLE_BOX")]
public class MesMiddleBox
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BoxCode { get; set; }
    public string Barcode { get; set; }
}
