using MES.Service.Modes;

namespace MES.Service.util;

/// <summary>The page of a QC bill list.</summary>
public static class BillPages
{
    /// <summary>
    /// The bills whose number holds <paramref name="releaseNo"/>, in <paramref name="state"/>, made on the day of
    /// <paramref name="date"/> (each only when given), newest first; <paramref name="startIndex"/> skipped, then
    /// <paramref name="limit"/> taken (0: all).
    /// </summary>
    public static IQueryable<T> Page<T>(this IQueryable<T> rows, string releaseNo, string state, DateTime? date, int startIndex, int limit)
        where T : class, IQcBill
    {
        if (!string.IsNullOrEmpty(releaseNo)) rows = rows.Where(b => b.ReleaseNo.Contains(releaseNo));
        if (!string.IsNullOrEmpty(state)) rows = rows.Where(b => b.State == state);
        if (date != null)
        {
            DateTime from = date.Value.Date, to = from.AddDays(1);
            rows = rows.Where(b => b.CreateDate >= from && b.CreateDate < to);
        }
        rows = rows.OrderByDescending(b => b.Id).Skip(startIndex);
        return limit > 0 ? rows.Take(limit) : rows;
    }
}
