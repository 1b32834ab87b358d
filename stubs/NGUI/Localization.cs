// Stand-in for NGUI's Localization: English texts from the Localization.txt table built into the game.
using System.Collections.Generic;
using System.IO;

public static class Localization
{
    static Dictionary<string, string> table;

    public static string Get(string key)
    {
        if (table == null)
            table = Load();
        string text;
        return key != null && table.TryGetValue(key, out text) ? text : key;
    }

    static Dictionary<string, string> Load()
    {
        var result = new Dictionary<string, string>();
        using (Stream stream = typeof(Localization).Assembly.GetManifestResourceStream("Localization.txt"))
        using (var reader = new StreamReader(stream))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string text = line.Substring(eq + 1);
                if (text.StartsWith(" "))
                    text = text.Substring(1);
                result[line.Substring(0, eq).Trim()] = text.Replace("\\n", "\n");
            }
        }
        return result;
    }
}
