using System;
using System.IO;
using System.Text;

/// <summary>
/// Names the bug report files.
/// </summary>
public static class BugReportTool
{
    /// <summary>
    /// File name of the full report: the comment, made safe for a file name, and the local time,
    /// e.g. "Ship_falls_through_floor_2017-05-04_12-30-00.html".
    /// </summary>
    public static string GetAllFileName(string comment)
    {
        StringBuilder name = new StringBuilder();
        char[] invalid = Path.GetInvalidFileNameChars();

        foreach (char c in comment ?? string.Empty)
        {
            name.Append(char.IsWhiteSpace(c) || Array.IndexOf(invalid, c) >= 0 ? '_' : c);
        }

        if (name.Length > 0)
        {
            name.Append('_');
        }
        name.Append(DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        name.Append(".html");

        return name.ToString();
    }
}
