using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MESApplication.Tests;

/// <summary>The program as it is joined, on its own port (MES_TEST_PORT, else 10054), over one temporary SQLite file.</summary>
public class App : IDisposable
{
    public static readonly string DbFile = Path.Combine(Path.GetTempPath(), $"mes-test-{Guid.NewGuid():N}.db");
    private readonly WebApplicationFactory<Program> factory;
    public readonly HttpClient Client;

    public App()
    {
        Environment.SetEnvironmentVariable("ConnectionStrings__MES", "Data Source=" + DbFile);
        // The product files and the upgrade file come from the servers on this machine that .ci/run starts, never from the hosts in settings.
        Environment.SetEnvironmentVariable("FtpHost__SJ", Environment.GetEnvironmentVariable("FtpHost__SJ") ?? "ftp://127.0.0.1:2121");
        Environment.SetEnvironmentVariable("FtpHost__XJ", Environment.GetEnvironmentVariable("FtpHost__XJ") ?? "ftp://127.0.0.1:2121");
        Environment.SetEnvironmentVariable("UpgradeUrl", Environment.GetEnvironmentVariable("UpgradeUrl") ?? "http://127.0.0.1:8085/UpgradeInformation.json");
        factory = new WebApplicationFactory<Program>();
        var port = int.Parse(Environment.GetEnvironmentVariable("MES_TEST_PORT") ?? "10054");
        factory.UseKestrel(port);
        factory.StartServer();
        Client = new HttpClient { BaseAddress = new Uri($"http://localhost:{port}/") };
    }

    /// <summary>Posts the body as JSON to the route and parses the answer.</summary>
    public JToken Post(string route, object body = null)
    {
        var content = new StringContent(body is string s ? s : JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json");
        var response = Client.PostAsync(route, content).Result;
        var text = response.Content.ReadAsStringAsync().Result;
        return text.Length == 0 ? null : JToken.Parse(text);
    }

    public void Dispose()
    {
        factory.Dispose();
        File.Delete(DbFile);
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<App> { }
