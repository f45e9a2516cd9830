/*
 * Configures and runs the web host: configuration is published through AppSettings, every
 * controller action passes through ActionFilter, and JSON uses Newtonsoft.
 */
using MES.Service.service;
using MES.Service.util;
using MESApplication.Filter;

var builder = WebApplication.CreateBuilder(args);
AppSettings.Configuration = builder.Configuration;
builder.Services.AddControllers(options => options.Filters.Add<ActionFilter>()).AddNewtonsoftJson();

var app = builder.Build();
var loggerFactory = app.Services.GetRequiredService<ILoggerFactory>();
// These loggers are static on ActionFilter, so they are assigned once before Run serves requests.
ActionFilter.LoggerMonitor = loggerFactory.CreateLogger("Monitor");
ActionFilter.LoggerError = loggerFactory.CreateLogger("Error");
DbContext.InitTables();
app.MapControllers();
app.Run();

public partial class Program { }
