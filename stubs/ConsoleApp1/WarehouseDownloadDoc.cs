// Stand-in for ConsoleApp1.WarehouseDownloadDoc, the client of the PLM document server, which cannot be had:
// it serves the file named by the id from the folder of the setting PLM:DocFolder (the environment variable
// PLM__DocFolder, else the program's appsettings.json), relative to the working directory.
using System.Text.Json;

namespace ConsoleApp1;

public class WarehouseDownloadDoc
{
    /// <summary>"Download": the file with that id; an unknown id throws FileNotFoundException.</summary>
    public Stream SendRequest(string action, string fileId)
    {
        if (action != "Download") throw new NotSupportedException(action);
        var folder = Environment.GetEnvironmentVariable("PLM__DocFolder") ?? JsonDocument
            .Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")))
            .RootElement.GetProperty("PLM").GetProperty("DocFolder").GetString();
        return File.OpenRead(Path.Combine(folder, fileId));
    }
}
