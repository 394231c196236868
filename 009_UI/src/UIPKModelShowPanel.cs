/*
 * Holds only the panel name constant used to identify this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPKModelShowPanel : MonoBehaviour
{
    public const string Name = "PKModelShowPanel";

}
