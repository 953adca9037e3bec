// Stand-in for NGUI's Localization: a "KEY,language,..." sheet in CSV, looked up by key in the
// current language.
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class Localization
{
    private static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>();
    private static string[] _languages = new string[0];

    public static string language { get; set; }

    /// <summary>
    /// A row keyed KEY names the languages of the columns after it; quoted cells may hold commas.
    /// </summary>
    public static bool LoadCSV(byte[] bytes, bool merge)
    {
        if (!merge)
        {
            Texts.Clear();
        }
        foreach (var line in Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n'))
        {
            var cells = ParseLine(line.TrimEnd('\r'));
            if (cells.Count < 2)
            {
                continue;
            }
            if (cells[0] == "KEY")
            {
                _languages = cells.Skip(1).ToArray();
            }
            else
            {
                Texts[cells[0]] = cells.Skip(1).ToArray();
            }
        }
        return true;
    }

    /// <summary>
    /// The key itself when it has no text in the current language.
    /// </summary>
    public static string Get(string key)
    {
        var index = System.Array.IndexOf(_languages, language);
        return Texts.ContainsKey(key) && index >= 0 && index < Texts[key].Length ? Texts[key][index] : key;
    }

    private static List<string> ParseLine(string line)
    {
        var cells = new List<string>();
        var cell = new StringBuilder();
        var quoted = false;
        for (var i = 0; i < line.Length; i++)
        {
            if (line[i] == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
            {
                cell.Append('"');
                i++;
            }
            else if (line[i] == '"')
            {
                quoted = !quoted;
            }
            else if (line[i] == ',' && !quoted)
            {
                cells.Add(cell.ToString());
                cell.Clear();
            }
            else
            {
                cell.Append(line[i]);
            }
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
