using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.QC;

/// <summary>The bills of one QC kind: their list, filtered and paged.</summary>
public class QcBillService<T> : Repository<T> where T : QcBill, new()
{
    /// <summary>The bills of <paramref name="rows"/> that match the filter, newest first.</summary>
    protected static List<T> Page(IQueryable<T> rows, SJPageResult query)
    {
        if (!string.IsNullOrEmpty(query.ReleaseNo)) rows = rows.Where(b => b.ReleaseNo.Contains(query.ReleaseNo));
        if (!string.IsNullOrEmpty(query.State)) rows = rows.Where(b => b.State == query.State);
        if (query.Date != null)
        {
            DateTime from = query.Date.Value.Date, to = from.AddDays(1);
            rows = rows.Where(b => b.CreateDate >= from && b.CreateDate < to);
        }
        rows = rows.OrderByDescending(b => b.Id).Skip(query.StartIndex);
        return (query.Limit > 0 ? rows.Take(query.Limit) : rows).ToList();
    }
}
