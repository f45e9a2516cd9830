using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A version of the app for one platform, with its update package.</summary>
[SugarTable("SYS_UPDATE")]
public class SysUpdate
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string Platform { get; set; }
    public string Version { get; set; }
    public string UpdateInfo { get; set; }
    public string WgtUrl { get; set; }
    public bool IsForceUpdate { get; set; }
}
