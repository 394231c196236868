// Stand-in for the iOS in-app purchase SDK behind IOSPaymentManager (an outside service): nothing
// was ever bought, so a restore finds nothing and never calls back.
using System;
using UnityEngine;

public class IOSPaymentManager
{
    public static readonly IOSPaymentManager instance = new IOSPaymentManager();

    public void restoreCompletedTransactions(Action<bool, int, string> onRestored)
    {
        Debug.Log("[ios billing] restoreCompletedTransactions: nothing to restore");
    }
}
