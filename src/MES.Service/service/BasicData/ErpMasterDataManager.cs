using System.Linq.Expressions;

namespace MES.Service.service.BasicData;

/// <summary>The managers of master data the ERP pushes: each record is upserted by its code, a batch in one transaction.</summary>
public abstract class ErpMasterDataManager<T, TErp> : Repository<T> where T : class, new()
{
    /// <summary>The row with the record's code.</summary>
    protected abstract Expression<Func<T, bool>> SameCode(TErp unit);

    /// <summary>The record's fields written onto the row.</summary>
    protected abstract void Map(TErp unit, T row);

    public bool Save(TErp unit) => SaveList([unit]);

    public bool SaveList(List<TErp> units) => UseTran(() =>
    {
        foreach (var unit in units)
        {
            var row = GetFirst(SameCode(unit));
            if (row == null) { row = new T(); Map(unit, row); Insert(row); }
            else { Map(unit, row); Update(row); }
        }
    });
}
