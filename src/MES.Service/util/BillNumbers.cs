namespace MES.Service.util;

/// <summary>The numbers of QC bills: prefix + yyyyMMdd + a 4-digit serial that follows the highest issued today.</summary>
public static class BillNumbers
{
    /// <summary>The next number after the highest of <paramref name="issued"/> (a bill table's number column).</summary>
    public static string Next(string prefix, IQueryable<string> issued)
    {
        var head = prefix + DateTime.Now.ToString("yyyyMMdd");
        var highest = issued.Where(n => n.StartsWith(head)).OrderByDescending(n => n).FirstOrDefault();
        return head + ((highest == null ? 0 : int.Parse(highest.Substring(head.Length))) + 1).ToString("D4");
    }
}
