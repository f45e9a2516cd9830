namespace MES.Service.util;

/// <summary>The status codes of a ResponseResult.</summary>
public static class StatusCode
{
    public const int OK = 0;
}
