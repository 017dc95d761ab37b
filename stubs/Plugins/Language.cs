// Stands in for the localization plug-in: the game's strings file, read once.
using System;
using System.Collections.Generic;
using System.IO;

public static class Language
{
    private static Dictionary<string, string> _strings;

    public static string Get(string key)
    {
        if (_strings == null)
            _strings = Load(Path.Combine(AppContext.BaseDirectory, "Data", "Strings.txt"));
        string text;
        if (key != null && _strings.TryGetValue(key, out text))
            return text;
        return key;
    }

    private static Dictionary<string, string> Load(string path)
    {
        Dictionary<string, string> strings = new Dictionary<string, string>();
        if (!File.Exists(path))
            return strings;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.TrimEnd('\r');
            int eq = line.IndexOf('=');
            if (line.Trim().Length == 0 || line.StartsWith("#") || eq < 0)
                continue;
            strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
        }
        return strings;
    }
}
