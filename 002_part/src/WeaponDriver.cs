/*
 * Drives a weapon's upgrade display. PlayAni stores the weapon id and item and builds the model at
 * both gun anchors; it must run before PlayUpgeade or CreateWeapons, which use those fields.
 * PlayUpgeade sets the upgrade triggers on both gun animators and on the driver animator.
 * OnGunUpgradeHalf rebuilds the models from the item's current Level.
 */
using UnityEngine;

public class WeaponDriver : MonoBehaviour {//武器动画状态机
    GameObject gun1;
    GameObject gun2;
    GameObject roleModel;
    Animator gunAni1;
    Animator gunAni2;
    UIArmorManager weaponManager;
    int weaponId;
    
    public Transform gunPos1;
    public Transform gunPos2;
    public Transform rolePos;

    Item weaponItem;

    public static WeaponDriver instance;
    public Animator driverAnimator;

    void OnEnable() {
        instance = this;
    }
    public void PlayAni(int _weaponId) {
        weaponId = _weaponId;
        weaponManager = UIArmorManager.instance;
        weaponItem = ItemManager.instance.GetItem(weaponId);
        CreateWeapons();
        CreateRole();
    }

    public void PlayUpgeade() {
        // The item is fetched again so that a later CreateWeapons sees the upgraded Level.
        weaponItem = ItemManager.instance.GetItem(weaponId);
        gunAni1.SetTrigger("IsPlayUpgrade");
        gunAni2.SetTrigger("IsPlayUpgrade");
        driverAnimator.SetTrigger("IsShapeChange");
    }
    public Animator CreateWeaponModel(int level, Transform parentPos) {
        // The model is picked from the weapon config's model list by the given level. The anchor's
        // old children are destroyed before the new copy is parented and reset.
        GameObject model = weaponManager.GetLevelModel(weaponId, level);
        DeleteAllChild(parentPos);
        model.transform.parent = parentPos;
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one;
        model.transform.localRotation = Quaternion.identity;
        // Returns null when the model has no Animator.
        if (model.GetComponent<Animator>() != null) {
            return model.GetComponent<Animator>();
        }
        return null;
    }
    /// <summary>
    /// 升级进度到一半的时候，替换模型
    /// </summary>
    public void OnGunUpgradeHalf() {
        CreateWeapons();
    }

    #region private

    public void CreateWeapons() {
        gunAni1 =   CreateWeaponModel(weaponItem.Level, gunPos1);
        gunAni2 = CreateWeaponModel(weaponItem.Level, gunPos2);
    }
    private void CreateRole() {
    }

    void DeleteAllChild(Transform t) {
        // Destroy takes effect at the end of the frame, so the children stay in place and counting
        // up by index still reaches each one.
        for(int i = 0; i < t.childCount; i++) {            
            Destroy(t.GetChild(i).gameObject);
        }
    }
    #endregion 
}
