/*
 * Logs every MVC controller action. Before the action runs, it records the HTTP method, controller
 * and action names, the request headers and the bound arguments; after it runs, it records any
 * exception and the response value. Text goes both to static ILogger properties and, through
 * ErrorLog, to hourly files in a log folder under the application base directory. Each logger is
 * static and null until assigned elsewhere, and while it is null the matching logging, including
 * its file writes, is skipped. ErrorLog runs every file write under one lock.
 */
#region 

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using MES.Service.Modes;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

#endregion

namespace MESApplication.Filter
{
    /// <summary>
    /// <see cref="ActionFilter"/>
    /// Action执行监听
    /// </summary>
    public class ActionFilter : IActionFilter
    {
        /// <summary>
        /// Created in OnActionExecuting; OnActionExecuted calls Stop on it, so it relies on that
        /// method having run first on this instance.
        /// </summary>
        private Stopwatch _stopwatch;
        /// <summary>
        /// Static, so one assignment covers every filter instance; request and response logging
        /// happens only when it is set.
        /// </summary>
        public static ILogger? LoggerMonitor { get; set; }

        /// <summary>
        /// Exceptions are written to the log file only when this is set, even though ErrorLog
        /// itself does not use it.
        /// </summary>
        public static ILogger? LoggerError { get; set; }

        public void OnActionExecuting(ActionExecutingContext context)
        {
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
            if (LoggerMonitor == null)
                return;
            // 获取Action执行的上下文对象
            if (context.ActionDescriptor is not ControllerActionDescriptor desc)
                return;
            // Header names are unique in the request header collection, so Add cannot hit a
            // duplicate key; each value is serialized as its header value collection.
            var headers = new Dictionary<string, object>();
            var requestHeaders = context.HttpContext.Request.Headers;
            foreach (var header in requestHeaders)
                headers.Add(header.Key, header.Value);
            var requestHead = JsonConvert.SerializeObject(headers);
            var bodys = new Dictionary<string, object>();
            var actionArguments = context.ActionArguments;
            // Arguments are logged after model binding, so the body appears as the bound objects
            // rather than the raw request text.
            foreach (var argument in actionArguments)
                bodys.Add(argument.Key, argument.Value);
            var requestBody = JsonConvert.SerializeObject(bodys);
            // For a POST to ErpQTCK/Save, both lines read "请求POST/ErpQTCK/Save接口", followed by the
            // head or the body, each with a millisecond timestamp.
            var logText = CreateRequestLogText(context.HttpContext.Request.Method, desc.ControllerName, desc.ActionName, requestHead, requestBody);
            LoggerMonitor.LogDebug(logText);
            ErrorLog.Write(logText);
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            _stopwatch.Stop();
            // Exceptions are logged even if the action's own try/catch did not handle them, but
            // only when LoggerError is assigned.
            if (context.Exception != null)
            {
                if (LoggerError != null)
                {
                    LoggerError.LogError(context.Exception, context.Exception.Message);
                    ErrorLog.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " 接口异常：" + JsonConvert.SerializeObject(context.Exception));
                    ErrorLog.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " 异常提示信息：" + JsonConvert.SerializeObject(context.Exception.Message));
                    ErrorLog.Write("==================================================================================================================================");
                }
            }
            if (LoggerMonitor == null)
                return;
            // 获取Action执行的上下文对象
            if (context.ActionDescriptor is not ControllerActionDescriptor desc)
                return;
            // MVC wraps non-IActionResult return values such as ResponseResult in an ObjectResult;
            // other result types yield null, which is logged as "无".
            var result = context.Result as ObjectResult;
            var responseBody = result?.Value;
            var logText = CreateResponseLogText(context.HttpContext.Request.Method, desc.ControllerName, desc.ActionName, responseBody);
            // The null check above makes this safe to dereference.
            LoggerMonitor!.LogDebug(logText);
            ErrorLog.Write(logText);
        }

        /// <summary>
        /// 创建请求参数日志文本
        /// </summary>
        /// <param name="method"></param>
        /// <param name="controllerName"></param>
        /// <param name="actionName"></param>
        /// <param name="requestHead"></param>
        /// <param name="requestBody"></param>
        /// <returns></returns>
        private static string CreateRequestLogText(string method, string controllerName, string actionName,
        string requestHead, string requestBody)
        {
            var stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")} 请求{method}/{controllerName}/{actionName}接口，请求Head：{requestHead}\n");
            stringBuilder.Append($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")} 请求{method}/{controllerName}/{actionName}接口，请求Body：{requestBody}\n");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 创建响应结果日志文本
        /// </summary>
        /// <param name="method"></param>
        /// <param name="controllerName"></param>
        /// <param name="actionName"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static string CreateResponseLogText(string method, string controllerName, string actionName, object result)
        {
            var stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")} 完成请求{method}/{controllerName}/{actionName}接口，返回结果：");
            // A null response, such as from a non-object result, is written as "无" instead of
            // being serialized.
            if (result != null)
            {
                stringBuilder.Append($"{JsonConvert.SerializeObject(result)}");
            }
            else
            {
                stringBuilder.Append("无");
            }

            return stringBuilder.ToString();
        }
    }
    public class ErrorLog
    {
        /// <summary>
        /// The log folder is built by plain concatenation onto this path, which relies on the base
        /// directory ending with a separator.
        /// </summary>
        private static readonly string DirectoryPath = AppDomain.CurrentDomain.BaseDirectory; // 获取程序根目录
        /// <summary>
        /// One static lock for the whole process, so concurrent requests append whole entries one
        /// after another.
        /// </summary>
        private static readonly object FileLock = new object(); // 同一时刻只有一个请求写日志文件

        /// <summary>
        /// WriteErrorLog
        /// </summary>
        /// <param name="message"></param>
        public static void Write(string moduleName, string message, Exception ex)
        {
            lock (FileLock)
            {
                string filePath = DirectoryPath + "log";
                if (!System.IO.Directory.Exists(filePath)) System.IO.Directory.CreateDirectory(filePath);
                // One file per hour: the name is the date followed by the two-digit hour, so every
                // write within the same hour appends to one file.
                string logFilePath = Path.Combine(filePath, DateTime.Now.ToString("yyyyMMddHH") + ".log");
                if (!File.Exists(logFilePath))
                {
                    // Creates the empty file and disposes the returned stream immediately,
                    // releasing the handle before AppendText opens the file.
                    using (File.Create(logFilePath)) { }
                }
                // With no exception, only the message is written; otherwise the exception's text
                // follows on the next line. moduleName plays no part in the output.
                LogToFile(logFilePath, ex == null ? message : message + Environment.NewLine + ex);
            }
        }
        public static void Write(string moduleName, Exception ex)
        {
            // The module name is also used as the message, so the entry is that name followed by
            // the exception.
            Write(moduleName, moduleName, ex);
        }
        public static void Write(string message)
        {
            // Plain-message overload used by ActionFilter; it passes no exception, so only the
            // text is written.
            Write(string.Empty, message, null);
        }

        /// <summary>
        /// LogToFile
        /// </summary>
        /// <param name="logFilePath"></param>
        /// <param name="logMessage"></param>
        private static void LogToFile(string logFilePath, string logMessage)
        {
            // Log with carriage return and line feed
            using (var sw = File.AppendText(logFilePath))
            {
                // A null message produces an empty line instead of an exception.
                sw.WriteLine(logMessage ?? "");
            }
        }
    }
}
