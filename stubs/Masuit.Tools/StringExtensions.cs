// Stand-in for the Masuit.Tools library, which no registry here serves: only the Join extension the program calls.
namespace Masuit.Tools;

public static class StringExtensions
{
    /// <summary>The strings joined by the separator (", " unless named).</summary>
    public static string Join(this IEnumerable<string> strs, string separate = ", ") => string.Join(separate, strs);
}
