using MES.Service.util;
using SqlSugar;

namespace MES.Service.service;

/// <summary>The database of the program (ConnectionStrings:MES) and the tables made from its entities.</summary>
public static class DbContext
{
    private static SqlSugarScope db;

    public static SqlSugarScope Db => db ??= new SqlSugarScope(new ConnectionConfig
        { ConnectionString = AppSettings.Configuration.GetConnectionString("MES"), DbType = DbType.Sqlite });

    public static void InitTables() =>
        Db.CodeFirst.InitTables(typeof(DbContext).Assembly.GetTypes().Where(t => t.IsDefined(typeof(SugarTable), false)).ToArray());
}

/// <summary>The base of every manager: the CRUD of its entity on the program's database.</summary>
public class Repository<T> : SimpleClient<T> where T : class, new()
{
    public Repository() : base(DbContext.Db) { }

    /// <summary>Runs the work in one transaction; a failure is rolled back and thrown.</summary>
    protected bool UseTran(Action action)
    {
        var result = Context.Ado.UseTran(action);
        return result.IsSuccess ? true : throw result.ErrorException;
    }

    /// <summary>Changes the row with that id; answers the rows changed (0 when there is none).</summary>
    protected static int Change<R>(Repository<R> table, decimal id, Action<R> change) where R : class, new()
    {
        var row = table.GetById(id);
        if (row == null) return 0;
        change(row);
        return table.Update(row) ? 1 : 0;
    }
}
