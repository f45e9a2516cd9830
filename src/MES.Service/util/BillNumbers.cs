namespace MES.Service.util;

/// <summary>The numbering of bills: prefix + yyyyMMdd + a four-digit serial.</summary>
public static class BillNumbers
{
    /// <summary>The number after the highest of <paramref name="issued"/> that starts with the prefix and today.</summary>
    public static string Next(string prefix, IQueryable<string> issued)
    {
        var head = prefix + DateTime.Now.ToString("yyyyMMdd");
        var last = issued.Where(n => n.StartsWith(head)).OrderByDescending(n => n).FirstOrDefault();
        return head + ((last == null ? 0 : int.Parse(last[head.Length..])) + 1).ToString("D4");
    }
}
