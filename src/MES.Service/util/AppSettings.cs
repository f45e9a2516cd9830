using Microsoft.Extensions.Configuration;

namespace MES.Service.util;

/// <summary>The program's settings: appsettings.json, overridden by environment variables (set at start).</summary>
public static class AppSettings
{
    public static IConfiguration Configuration { get; set; }

    public static string Get(string key) => Configuration[key];
}
