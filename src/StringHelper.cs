using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Obsalin;

public static class StringHelper
{
    /// <summary>The text between the first start and the end after it; empty when either is missing.</summary>
    public static string GetBetween(this string text, string start, string end)
    {
        int from = text.IndexOf(start, StringComparison.Ordinal);
        if (from < 0)
        {
            return "";
        }
        from += start.Length;
        int to = text.IndexOf(end, from, StringComparison.Ordinal);
        return to < 0 ? "" : text.Substring(from, to - from);
    }

    public static string Left(this string text, int length) => text.Substring(0, Math.Min(length, text.Length));

    public static string Right(this string text, int length) => text.Substring(Math.Max(0, text.Length - length));

    /// <summary>Removes every value from the text; an empty value removes nothing.</summary>
    public static string ReplaceByEmpty(this string text, string[] values)
    {
        foreach (var value in values.Where(v => !string.IsNullOrEmpty(v)))
        {
            text = text.Replace(value, "");
        }
        return text;
    }

    public static string[] Split(this string text, string separator, StringSplitOptions options) => text.Split(new[] { separator }, options);

    /// <summary>
    /// The phone as the country code of the format (the digits after '+' in "Honduras (+504)") and the
    /// local digits; empty when filterPhoneInitial holds initials and the local number starts with none.
    /// </summary>
    public static string FormatPhone(string phone, string phoneFormat, string filterPhoneInitial)
    {
        string code = Regex.Match(phoneFormat ?? "", @"\+([0-9]+)").Groups[1].Value;
        string local = Regex.Replace(phone, "[^0-9]", "");
        if (code != "" && local.StartsWith(code))
        {
            local = local.Substring(code.Length);
        }
        var initials = Regex.Matches(filterPhoneInitial ?? "", "[0-9]+").Cast<Match>().Select(m => m.Value).ToList();
        return initials.Count > 0 && !initials.Any(local.StartsWith) ? "" : code + local;
    }
}
