namespace MES.Service.util;

/// <summary>The answer of every endpoint: status 0 is success, 1 an error with its message.</summary>
public class ResponseResult
{
    public int status { get; set; }
    public string message { get; set; }
    public object data { get; set; }
    public int TotalCount { get; set; }

    public static ResponseResult ResponseError(Exception ex) => new() { status = 1, message = ex.Message };
}
