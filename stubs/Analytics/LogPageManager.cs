// Stand-in for the analytics SDK's page log (an outside service): no page is logged to it, so its
// top page id is 0; Flush prints.
using UnityEngine;

public class LogPageManager
{
    public static readonly LogPageManager Instance = new LogPageManager();
    public int TopPageId { get { return 0; } }
    public void Flush() { Debug.Log("[analytics] page log flushed"); }
}
