using System.Data;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>Logging in, changing a password and the user's menu.</summary>
public class LoginService : Repository<SysUser>
{
    /// <summary>The user's row when number and password match; no row when they don't.</summary>
    public DataTable login(string userID, string userPass) => Context.Ado.GetDataTable(
        "SELECT Id, UserNo, UserName FROM SYS_USER WHERE UserNo = @userID AND Password = @userPass", new { userID, userPass });

    /// <summary>Sets the new password when the old one matches; returns the rows changed.</summary>
    public int resetPassword(string newPwd, string userID, string oldPwd)
    {
        var user = GetFirst(u => u.UserNo == userID && u.Password == oldPwd);
        if (user == null) return 0;
        user.Password = newPwd;
        return Update(user) ? 1 : 0;
    }

    /// <summary>The menu entries the user may open.</summary>
    public DataTable getUserMenu(string userID) => Context.Ado.GetDataTable(
        "SELECT m.Id, m.MenuName, m.MenuUrl FROM SYS_MENU m JOIN SYS_USER_MENU u ON u.MenuId = m.Id WHERE u.UserNo = @userID ORDER BY m.Id",
        new { userID });
}
