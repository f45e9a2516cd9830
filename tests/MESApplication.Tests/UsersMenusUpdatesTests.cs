/*
 * Covers login, password change, per-user menus, app upgrade checks and the RF function and field
 * setup behind the Modules routes. Fixture rows are written straight through Repository<T> and the
 * routes are then called over HTTP through the shared app. The T3 prefix on user numbers, menus,
 * platforms and functions keeps these rows apart from other tests' data.
 */
using MES.Service.Modes;
using MES.Service.service;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class UsersMenusUpdatesTests(App app)
{
    /// <summary>
    /// Inserts a row of any entity and returns its new identity, which the menu test uses as
    /// MenuId.
    /// </summary>
    private static int Add<T>(T row) where T : class, new() => new Repository<T>().InsertReturnIdentity(row);

    private void User(string no, string pwd) => Add(new SysUser { UserNo = no, UserName = "name " + no, Password = pwd });

    /// <summary>
    /// Counts the rows login answers, so 1 means the user number and password matched and 0 means
    /// they did not.
    /// </summary>
    private int LoginRows(string no, string pwd) => app.Post("api/Login/login", new { userID = no, userPass = pwd })["data"]["tbBillList"].Count();

    [Fact]
    public void LoginAnswersTheUsersRow()
    {
        User("T3-LOGIN", "pw1");
        Assert.Equal("name T3-LOGIN", (string)app.Post("api/Login/login", new { userID = "T3-LOGIN", userPass = "pw1" })["data"]["tbBillList"][0]["userName"]);
    }

    [Fact]
    public void WrongPasswordGivesNoRow()
    {
        User("T3-WRONG", "pw1");
        Assert.Equal(0, LoginRows("T3-WRONG", "pw2"));
    }

    [Fact]
    public void ResetPasswordChangesIt()
    {
        User("T3-RESET", "old");
        var r = app.Post("api/Login/resetPassword", new { name = "T3-RESET", pwd = "old", newPwd = "new" });
        Assert.Equal("修改成功", (string)r["message"]);
        // After the change only the new password logs in.
        Assert.Equal(1, LoginRows("T3-RESET", "new"));
        Assert.Equal(0, LoginRows("T3-RESET", "old"));
    }

    [Fact]
    public void WrongOldPasswordChangesNothing()
    {
        User("T3-KEEP", "old");
        var r = app.Post("api/Login/resetPassword", new { name = "T3-KEEP", pwd = "bad", newPwd = "new" });
        // A wrong current password yields status 1 and the old password keeps working.
        Assert.Equal((1, "修改失败"), ((int)r["status"], (string)r["message"]));
        Assert.Equal(1, LoginRows("T3-KEEP", "old"));
    }

    [Fact]
    public void UserMenuListsTheUsersEntries()
    {
        var mine = Add(new SysMenu { MenuName = "T3 入库", MenuUrl = "/pages/in" });
        Add(new SysMenu { MenuName = "T3 出库", MenuUrl = "/pages/out" });
        Add(new SysUserMenu { UserNo = "T3-MENU", MenuId = mine });
        var rows = app.Post("api/Login/getUserMenu", new { name = "T3-MENU" })["data"]["tbBillList"];
        // Only menus linked to the user through SysUserMenu are listed, so the second menu is left
        // out.
        Assert.Equal(["T3 入库"], rows.Select(r => (string)r["menuName"]));
    }

    [Fact]
    public void AppUpgradeInfoComesFromTheFileServer()
    {
        // Takes no body, and the version and apk link sit directly in data rather than in
        // tbBillList.
        var data = app.Post("api/Login/getAppUpgradeInfo")["data"];
        Assert.Equal("2.3.1", (string)data["version"]);
        Assert.EndsWith("/MES.apk", (string)data["apkUrl"]);
    }

    [Fact]
    public void CheckUpdateComparesVersionsNumerically()
    {
        Add(new SysUpdate { Platform = "T3-android", Version = "1.9.3", UpdateInfo = "old", WgtUrl = "/a.wgt" });
        // Versions compare part by part as numbers: 1.10.0 is newer than 1.9.3 although it sorts
        // lower as text.
        Add(new SysUpdate { Platform = "T3-android", Version = "1.10.0", UpdateInfo = "new", WgtUrl = "/b.wgt", IsForceUpdate = true });
        // A row for another platform is ignored even though its version is higher.
        Add(new SysUpdate { Platform = "T3-ios", Version = "9.0.0" });
        var data = app.Post("api/Update/checkUpdate", new { platform = "T3-android", version = "1.9.3" })["data"];
        Assert.Equal((true, "1.10.0", "new", "/b.wgt", true),
            ((bool)data["update"], (string)data["version"], (string)data["note"], (string)data["url"], (bool)data["forceUpdate"]));
        // Asking with the latest version answers update false.
        Assert.False((bool)app.Post("api/Update/checkUpdate", new { platform = "T3-android", version = "1.10.0" })["data"]["update"]);
    }

    [Fact]
    public void QueryPurviewListsTheUsersRfFunctions()
    {
        Add(new RfPurview { UserNo = "T3-RF", FunctionName = "T3 收货" });
        var rows = app.Post("api/Modules/queryPurview", new { userno = "T3-RF" })["data"]["tbBillList"];
        Assert.Equal(["T3 收货"], rows.Select(r => (string)r["functionName"]));
        // A user with no functions gets this message instead of an empty list.
        Assert.Equal("权限不存在！", (string)app.Post("api/Modules/queryPurview", new { userno = "T3-NONE" })["message"]);
    }

    [Fact]
    public void RfSetupListsTheFunctionsFields()
    {
        Add(new RfSetup { FunctionName = "T3 装箱", FileName = "box" });
        Add(new RfSetup { FunctionName = "T3 装箱", FileName = "qty" });
        // The function name is sent URL-escaped, so the route must decode it before the lookup.
        var rows = app.Post("api/Modules/getRfSetup", new { functionName = Uri.EscapeDataString("T3 装箱") })["data"]["tbBillList"];
        Assert.Equal(["box", "qty"], rows.Select(r => (string)r["fileName"]));
    }

    [Fact]
    public void UnknownFunctionGivesStatus1()
    {
        Assert.Equal(1, (int)app.Post("api/Modules/getRfSetup", new { functionName = "T3 不存在" })["status"]);
    }

    [Fact]
    public void ExcProcRunsTheFieldsStep()
    {
        // ExcProc holds SQL run with the request's fields bound as parameters; this one joins
        // fileValue and pmachtype and adds the constant 5.
        Add(new RfSetup { FunctionName = "T3 扫码", FileName = "code", ExcProc = "SELECT @fileValue || '-' || @pmachtype, 5" });
        Add(new RfSetup { FunctionName = "T3 扫码", FileName = "bad", ExcProc = "SELECT * FROM T3_NO_TABLE" });
        object Step(string file, string outFiles) => new { functionName = "T3 扫码", fileName = file, pmachtype = "M1", fileValue = "B7", outFiles };
        // outFiles names the result columns in order, so item gets B7-M1 and qty gets 5.
        var data = app.Post("api/Modules/getExcProc", Step("code", "item,qty"))["data"];
        Assert.Equal(("B7-M1", 5), ((string)data["item"], (int)data["qty"]));
        // With empty outFiles the answer is fileValue itself.
        Assert.Equal("B7", (string)app.Post("api/Modules/getExcProc", Step("code", ""))["data"]);
        var failed = app.Post("api/Modules/getExcProc", Step("bad", ""));
        // A failing query gives status 1 and a message carrying the database error, which names
        // the missing table.
        Assert.Equal((1, true), ((int)failed["status"], ((string)failed["message"]).Contains("T3_NO_TABLE")));
    }
}
