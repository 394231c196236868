// Stand-in for the game server's params (ServerData, an outside service): the params are read from
// a settings file beside the saves, ServerParams.txt in Application.persistentDataPath, one
// `key=value` a line (e.g. `ShowGameGifts=true`); with no file, or a key not in it, each lookup
// answers the caller's default; no page is asked to open at start.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ServerData
{
    public static readonly List<string> initAddPages = new List<string>();

    static string Param(string key)
    {
        string file = Path.Combine(Application.persistentDataPath, "ServerParams.txt");
        if (!File.Exists(file)) return null;
        foreach (string line in File.ReadAllLines(file))
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && line.Substring(0, eq).Trim() == key) return line.Substring(eq + 1).Trim();
        }
        return null;
    }

    public static int GetIntParam(string key, int defaultValue) { int v; return int.TryParse(Param(key), out v) ? v : defaultValue; }
    public static string GetStringParam(string key, string defaultValue) { return Param(key) ?? defaultValue; }
    public static bool GetBoolParam(string key, bool defaultValue) { bool v; return bool.TryParse(Param(key), out v) ? v : defaultValue; }
}
