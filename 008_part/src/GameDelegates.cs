/*
 * Delegate signatures for position callbacks, highlighting toggles and asset-loaded notifications.
 */
using UnityEngine;

public delegate void CallBack_Vector3(Vector3 pos);

public delegate void HighlightingEventHandler(bool state, bool zWrite);

public delegate void OnAssetLoaded();
