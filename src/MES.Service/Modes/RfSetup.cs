using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// A field of an RF (handheld) function, one row a field in screen order. ExcProc is the field's step: SQL run
/// with @fileValue (the value scanned or typed) and @pmachtype; the columns of its first row, in order, are
/// the outputs that OutFiles names.
/// </summary>
[SugarTable("RF_SETUP")]
public class RfSetup
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FunctionName { get; set; }
    public string FileName { get; set; }
    public string OutFiles { get; set; }
    public string ExcProc { get; set; }
}

/// <summary>An RF function a user may open.</summary>
[SugarTable("RF_PURVIEW")]
public class RfPurview
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string UserNo { get; set; }
    public string FunctionName { get; set; }
}
