using System.Linq.Expressions;
using System.Reflection;
using SqlSugar;

namespace MES.Service.service;

/// <summary>
/// The manager of a table (T) the ERP pushes documents (TDoc) into: Save and SaveList store each document over
/// the one with the same key, keeping its id, all documents of one call in one transaction.
/// </summary>
public abstract class ErpDocumentManager<T, TDoc> : Repository<T> where T : class, new()
{
    private static readonly PropertyInfo Key = typeof(T).GetProperties().First(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true);

    public bool Save(TDoc doc) => UseTran(() => SaveOne(doc));

    public bool SaveList(List<TDoc> docs) => UseTran(() => docs.ForEach(SaveOne));

    /// <summary>Stores one document, with its lines where it has them.</summary>
    protected abstract void SaveOne(TDoc doc);

    /// <summary>Writes the row over the one <paramref name="same"/> finds, under that row's id, or adds it; returns the id.</summary>
    protected int Upsert(T row, Expression<Func<T, bool>> same)
    {
        var old = GetFirst(same);
        if (old == null) return InsertReturnIdentity(row);
        Key.SetValue(row, Key.GetValue(old));
        Update(row);
        return (int)Key.GetValue(old);
    }

    /// <summary>Removes the row <paramref name="same"/> finds, after its lines; false when there is none.</summary>
    protected bool Remove(Expression<Func<T, bool>> same, Action<int> removeLines = null)
    {
        var old = GetFirst(same);
        if (old == null) return false;
        return UseTran(() =>
        {
            removeLines?.Invoke((int)Key.GetValue(old));
            Delete(same);
        });
    }
}
