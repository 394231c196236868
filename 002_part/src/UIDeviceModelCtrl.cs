/*
 * Switches every effect object in DevicePartis on or off together.
 */
using UnityEngine;

public class UIDeviceModelCtrl : MonoBehaviour {

    [HowinInspectorLabel("神光棒特效")]
    public GameObject[] DevicePartis;
    public void ShowPartis(bool isShow) {
        foreach (GameObject _parti in DevicePartis) {
            _parti.SetActive(isShow);
        }
    }
}
