// Stand-in for the SqlSugar ORM, which no registry here serves: only the members this program calls.
// It hands the work on to linq2db over Microsoft.Data.Sqlite; [SugarTable]/[SugarColumn] are linq2db mappings.
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using LinqToDB.Mapping;

namespace SqlSugar;

public class SugarTable : TableAttribute
{
    public SugarTable(string tableName) : base(tableName) { IsColumnAttributeRequired = false; }
}

public class SugarColumn : ColumnAttribute
{
    // SQLite numbers rows only in an INTEGER key, whatever the member's type.
    public new bool IsIdentity { get => base.IsIdentity; set { base.IsIdentity = value; if (value) DbType = "INTEGER"; } }
}

public enum DbType { Sqlite }

public class ConnectionConfig
{
    public string ConnectionString { get; set; }
    public DbType DbType { get; set; }
}

public class DbResult<T>
{
    public bool IsSuccess { get; set; }
    public Exception ErrorException { get; set; }
}

/// <summary>The client: one per program, safe to share; a transaction belongs to the flow that began it.</summary>
public class SqlSugarScope
{
    private readonly AsyncLocal<DataConnection> tran = new();
    internal readonly DataOptions Options;

    public SqlSugarScope(ConnectionConfig config)
    {
        Options = new DataOptions().UseSQLite(config.ConnectionString, SQLiteProvider.Microsoft);
        Ado = new AdoProvider(this);
        CodeFirst = new CodeFirstProvider(this);
    }

    public AdoProvider Ado { get; }
    public CodeFirstProvider CodeFirst { get; }

    internal DataConnection Tran { get => tran.Value; set => tran.Value = value; }

    public IQueryable<T> Queryable<T>() where T : class => (Tran ?? (IDataContext)new DataContext(Options)).GetTable<T>();

    /// <summary>Runs one piece of work on the open transaction, or on a connection of its own.</summary>
    internal R Run<R>(Func<DataConnection, R> work)
    {
        if (Tran != null) return work(Tran);
        using var db = new DataConnection(Options);
        return work(db);
    }
}

public class AdoProvider
{
    private readonly SqlSugarScope scope;
    internal AdoProvider(SqlSugarScope scope) { this.scope = scope; }

    /// <summary>Runs the action in one transaction: all of it is kept, or none of it.</summary>
    public DbResult<bool> UseTran(Action action)
    {
        if (scope.Tran != null) { action(); return new DbResult<bool> { IsSuccess = true }; }
        using var db = new DataConnection(scope.Options);
        db.BeginTransaction();
        scope.Tran = db;
        try
        {
            action();
            db.CommitTransaction();
            return new DbResult<bool> { IsSuccess = true };
        }
        catch (Exception e)
        {
            db.RollbackTransaction();
            return new DbResult<bool> { IsSuccess = false, ErrorException = e };
        }
        finally { scope.Tran = null; }
    }

    /// <summary>Runs SQL whose @names are taken from the properties of <paramref name="parameters"/>.</summary>
    public DataTable GetDataTable(string sql, object parameters = null) => scope.Run(db =>
    {
        using var cmd = db.OpenDbConnection().CreateCommand();
        cmd.Transaction = db.Transaction;
        cmd.CommandText = sql;
        foreach (var p in parameters?.GetType().GetProperties() ?? [])
        {
            var dp = cmd.CreateParameter();
            dp.ParameterName = "@" + p.Name;
            dp.Value = p.GetValue(parameters) ?? DBNull.Value;
            cmd.Parameters.Add(dp);
        }
        var table = new DataTable();
        using (var reader = cmd.ExecuteReader()) table.Load(reader);
        return table;
    });
}

public class CodeFirstProvider
{
    private readonly SqlSugarScope scope;
    internal CodeFirstProvider(SqlSugarScope scope) { this.scope = scope; }

    /// <summary>Creates the table of each entity type that is not there yet.</summary>
    public void InitTables(params Type[] entityTypes)
    {
        var create = typeof(DataExtensions).GetMethods().First(m => m.Name == nameof(DataExtensions.CreateTable) && m.GetParameters()[0].ParameterType == typeof(IDataContext));
        scope.Run(db =>
        {
            foreach (var type in entityTypes)
            {
                var method = create.MakeGenericMethod(type);
                var args = method.GetParameters().Select(p => p.Name == "tableOptions" ? TableOptions.CreateIfNotExists : p.DefaultValue).ToArray();
                args[0] = db;
                method.Invoke(null, args);
            }
            return true;
        });
    }
}

/// <summary>The CRUD of one entity type.</summary>
public class SimpleClient<T> where T : class, new()
{
    public SimpleClient(SqlSugarScope context) { Context = context; }

    public SqlSugarScope Context { get; set; }

    public IQueryable<T> AsQueryable() => Context.Queryable<T>();
    public List<T> GetList() => AsQueryable().ToList();
    public List<T> GetList(Expression<Func<T, bool>> whereExpression) => AsQueryable().Where(whereExpression).ToList();
    public T GetFirst(Expression<Func<T, bool>> whereExpression) => AsQueryable().FirstOrDefault(whereExpression);
    public bool IsAny(Expression<Func<T, bool>> whereExpression) => AsQueryable().Any(whereExpression);
    public T GetById(dynamic id) => AsQueryable().FirstOrDefault(KeyIn(new object[] { id }));
    public bool Insert(T insertObj) => Context.Run(db => db.Insert(insertObj)) > 0;
    public int InsertReturnIdentity(T insertObj) => Context.Run(db => db.InsertWithInt32Identity(insertObj));
    public bool Update(T updateObj) => Context.Run(db => db.Update(updateObj)) > 0;
    public bool Delete(Expression<Func<T, bool>> whereExpression) => Context.Run(db => db.GetTable<T>().Delete(whereExpression)) > 0;
    public bool DeleteByIds(dynamic[] ids) => Delete(KeyIn(ids));

    /// <summary>x => ids.Contains(x.Key), the ids converted to the key's type.</summary>
    private static Expression<Func<T, bool>> KeyIn(object[] ids)
    {
        var key = typeof(T).GetProperties().First(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true);
        var keyType = Nullable.GetUnderlyingType(key.PropertyType) ?? key.PropertyType;
        var values = Array.CreateInstance(key.PropertyType, ids.Length);
        for (var i = 0; i < ids.Length; i++) values.SetValue(Convert.ChangeType(ids[i]?.ToString(), keyType), i);
        var x = Expression.Parameter(typeof(T), "x");
        var contains = Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), [key.PropertyType], Expression.Constant(values), Expression.Property(x, key));
        return Expression.Lambda<Func<T, bool>>(contains, x);
    }
}
