using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A user of the apps: number, name and password.</summary>
[SugarTable("SYS_USER")]
public class SysUser
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string UserNo { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
}
