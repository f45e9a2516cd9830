/*
 * Re-sends a logged message row and records the outcome on it. Resend reloads the row by Id and
 * sends its Data as a UTF-8 JSON body to its Url with its Method (POST when none) on one shared
 * HttpClient. It then stores Result 1 or 0 with the response body or error text, and sets DealWith
 * to 1.
 */
using System.Text;
using MES.Service.Modes;

namespace MES.Service.service;

public class GetErpParametersServer
{
    private static readonly HttpClient Client = new();
    private readonly MessageCenterManager m = new();

    /// <summary>Sends a logged row's Data again to its Url with its Method and records the outcome on the row.</summary>
    public bool Resend(MessageCenter data)
    {
        var row = m.GetById(data.Id) ?? throw new Exception("消息不存在: " + data.Id);
        var request = new HttpRequestMessage(new HttpMethod(row.Method ?? "POST"), row.Url)
        {
            Content = new StringContent(row.Data ?? "", Encoding.UTF8, "application/json")
        };
        try
        {
            using var response = Client.Send(request);
            row.Result = (short)(response.IsSuccessStatusCode ? 1 : 0);
            row.ResultData = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
        }
        catch (HttpRequestException e)
        {
            // Only a failed request is recorded as Result 0; any other exception leaves the row
            // unsaved.
            row.Result = 0;
            row.ResultData = e.Message;
        }
        row.DealWith = 1;
        m.Update(row);
        return row.Result == 1;
    }
}
