// Stand-in for the game server's params (ServerData, an outside service): no param is set, so each
// lookup answers the caller's default; no page is asked to open at start.
using System.Collections.Generic;

public static class ServerData
{
    public static readonly List<string> initAddPages = new List<string>();
    public static int GetIntParam(string key, int defaultValue) { return defaultValue; }
    public static string GetStringParam(string key, string defaultValue) { return defaultValue; }
    public static bool GetBoolParam(string key, bool defaultValue) { return defaultValue; }
}
