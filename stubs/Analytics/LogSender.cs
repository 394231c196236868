// Stand-in for the analytics SDK's LogSender (an outside service; AldeniaManager.logSender is one):
// prints what it is sent. The pay reason and position are the game's enums, taken as Enum.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogSender
{
    public static void SaveIntentPayInfo(Enum reason, int itemId, int value1, int value2, Enum pos, string extra = "")
    {
        Debug.Log("[analytics] pay intent " + reason + " item " + itemId + " " + value1 + " " + value2 + " at " + pos + " " + extra);
    }
    public void SendPageLog(bool flag, string page, string button, string extra = "")
    {
        Debug.Log("[analytics] page " + page + " / " + button + " " + extra);
    }
    public void SendTmpLog<T>(int level, int chargeCount, int value, List<T> items)
    {
        Debug.Log("[analytics] level " + level + " charges " + chargeCount + " " + value + " items " + (items == null ? 0 : items.Count));
    }
}
