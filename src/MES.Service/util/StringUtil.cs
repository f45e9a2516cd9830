/*
 * Wraps string.IsNullOrEmpty and its negation as named static helpers.
 */
namespace MES.Service.util;

public static class StringUtil
{
    public static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);

    public static bool IsNotNullOrEmpty(string value) => !string.IsNullOrEmpty(value);
}
