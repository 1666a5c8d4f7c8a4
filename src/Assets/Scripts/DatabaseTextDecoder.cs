/*
 * Cleans text from a database in two stages: up to two rounds of HTML entity decoding, each of
 * which also restores a missing "&" before numeric entities such as "#39;", and then a fixed
 * replacement of known mis-encoded punctuation sequences.
 */
using System.Net;
using System.Text.RegularExpressions;

public static class DatabaseTextDecoder
{
    private const int MaxDecodePasses = 2;
    private static readonly Regex MissingAmpersandNumericEntity = new Regex(@"(?<!&)#(?:[xX][0-9a-fA-F]+|\d+);", RegexOptions.Compiled);

    public static string Decode(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        string decoded = value;
        // Stops early once a pass changes nothing. For example, "It#39;s" gains its "&" in pass
        // one and decodes to "It's" in pass two, but an entity repaired during pass two stays
        // encoded.
        for (int i = 0; i < MaxDecodePasses; i++)
        {
            string next = WebUtility.HtmlDecode(decoded);
            next = MissingAmpersandNumericEntity.Replace(next, match => "&" + match.Value);
            if (next == decoded)
            {
                break;
            }

            decoded = next;
        }

        return RepairKnownMojibake(decoded);
    }

    private static string RepairKnownMojibake(string value)
    {
        // Each fixed multi-character sequence becomes a single punctuation character, such as a
        // curly quote, a dash, an ellipsis or a non-breaking space.
        return value
            .Replace("â€™", "’")
            .Replace("â€˜", "‘")
            .Replace("â€œ", "“")
            .Replace("â€\u009D", "”")
            .Replace("â€“", "–")
            .Replace("â€”", "—")
            .Replace("â€¦", "…")
            .Replace("Â\u00a0", "\u00a0");
    }
}
