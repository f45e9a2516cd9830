using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The versions of the app, per platform.</summary>
public class SysUpdateManager : Repository<SysUpdate>
{
    /// <summary>The newest version row of the platform (by CompareVersion), or null when it has none.</summary>
    public SysUpdate GetLatestVersion(string platform) =>
        GetList(u => u.Platform == platform).OrderByDescending(u => u.Version, Comparer<string>.Create(CompareVersion)).FirstOrDefault();

    /// <summary>Compares dotted versions part by part as numbers (1.10.0 &gt; 1.9.3); a missing part counts as 0.</summary>
    public int CompareVersion(string v1, string v2)
    {
        var a = v1.Split('.');
        var b = v2.Split('.');
        for (var i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            var c = (i < a.Length ? int.Parse(a[i]) : 0).CompareTo(i < b.Length ? int.Parse(b[i]) : 0);
            if (c != 0) return c;
        }
        return 0;
    }
}
