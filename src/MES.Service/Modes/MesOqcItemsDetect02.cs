using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// An outgoing-inspection (出货检验, OQC) release bill: its number, the batch remark, and the final conclusion
/// (FcheckResu) with who gave it and when.
/// </summary>
[SugarTable("MES_OQC_ITEMS_DETECT02")]
public class MesOqcItemsDetect02
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string Remarks { get; set; }
    public string FcheckResu { get; set; }
    public string FcheckBy { get; set; }
    public DateTime? FcheckDate { get; set; }
    public DateTime? CreateDate { get; set; }
}

/// <summary>An item to check on an OQC bill (Gid), copied from the standard of the finished item.</summary>
[SugarTable("MES_OQC_ITEMS_DETECT_DETAIL5")]
public class MesOqcItemsDetectDetail5
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public string Remarks { get; set; }
}

/// <summary>A result of an item (Pid) of an OQC bill (Gid): the judgement (Fstand) and what was found (FcheckResu).</summary>
[SugarTable("MES_OQC_ITEMS_DETECT_DETAIL12")]
public class MesOqcItemsDetectDetail12
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Pid { get; set; }
    public decimal Gid { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string UpdateBy { get; set; }
}

/// <summary>A box number checked in an OQC bill (Gid).</summary>
[SugarTable("MES_OQC_ITEM_BARCODE")]
public class MesOqcItemBarcode
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string BarCode { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
