using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A menu entry of the app: its name and the page it opens.</summary>
[SugarTable("SYS_MENU")]
public class SysMenu
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string MenuName { get; set; }
    public string MenuUrl { get; set; }
}

/// <summary>A menu entry a user may open.</summary>
[SugarTable("SYS_USER_MENU")]
public class SysUserMenu
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string UserNo { get; set; }
    public int MenuId { get; set; }
}
