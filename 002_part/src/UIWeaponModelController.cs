/*
 * SetPars turns every weaponPars effect object on or off together; ShowEvoState and PlayEvo have
 * empty bodies.
 */
using UnityEngine;
/// <summary>
/// 武器的模型根据等级展示部分模型
/// </summary>
public class UIWeaponModelController : MonoBehaviour {

    [HowinInspectorLabel("武器特效挂这里")]
    public GameObject[] weaponPars;
    public void SetPars(bool isShow) {
        foreach (GameObject _par in weaponPars) {
            _par.SetActive(isShow);
        }
    }
    public void ShowEvoState(WeaponEvoQuality quality) {
        
    }
    public void PlayEvo(int equipId) {
        
    }

}
