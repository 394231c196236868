/*
 * Drives a UI preview scene that shows one role, weapon or pet at a time, and spins and swaps
 * those models when UI panels call in. Panels reach it through the static instance and call the
 * SetChoice methods, which store an id and rebuild the matching model. Role swaps take several
 * steps spread over time: CreateRole schedules NextPlayerIn, and NextPlayerIn then schedules
 * DestroyPlayer1, which makes the new model current. Update runs each frame and applies whichever
 * rotation modes are on: a fixed step, a decaying spin, continuous role turning and continuous pet
 * turning. All of these modes share the tempspeed and targetY fields.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

using System.Collections.Generic;

using System.Linq;
/// <summary>
/// Callers reach the scene through a static instance, so only one manager is expected to be live at
/// a time.
/// </summary>
public class DemoSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared, so a later instance replaces an earlier one.
    /// </summary>
    public static DemoSceneManager instance;

    /// <summary>
    /// 场景们相机
    /// </summary>
    public Camera scCamera;
    /// <summary>
    /// 玩家模型旋转点
    /// </summary>
    public GameObject playerPos;
    /// <summary>
    /// 武器位置
    /// </summary>
    public GameObject weaponPos;
    /// <summary>
    /// 宠物位置
    /// </summary>
    public Transform petPos;
    /// <summary>
    /// 卡牌模型位置
    /// </summary>
    public Transform deviceGiftPos;
    /// <summary>
    /// 模型的位置
    /// </summary>
    public Transform modelPos;

    /// <summary>
    /// 模型的旋转速度
    /// </summary>
    [HowinInspectorLabel("模型旋转速度")]
    public float roleRotateSpeed = 2.0f;

    /// <summary>
    /// 数据record的id
    /// </summary>
    private int roleId = 100;
    /// <summary>
    /// Holds the role id that was last shown; LookRole writes it after each rebuild.
    /// </summary>
    private int lastRoleId = -1;
    private int weaponId = 850;
    private int petId = 31;
    private int deviceId = 300;

    /// <summary>
    /// Passed to PlaySelect as its second argument when a role animation plays.
    /// </summary>
    private bool isNextModel = true;

    public GameObject upgradeParObj;

    //武器的模型
    private GameObject weaponModel;
    /// <summary>
    /// The role model that is fully shown now. DestroyPlayer1 sets it from lastPlayer once a swap
    /// finishes.
    /// </summary>
    private GameObject playerModel;
    private UIAnimatorControl playerAni;
    /// <summary>
    /// The role model most recently created. It can differ from playerModel until DestroyPlayer1
    /// runs.
    /// </summary>
    private GameObject lastPlayer;
    private UIAnimatorControl lastPlayerAni;
    private bool showWingsUI = false;
    [HideInInspector]
    public bool isRotate = false;
    /// <summary>
    /// Speed per frame of the decaying spin; it is not scaled by frame time.
    /// </summary>
    private float autoSpeed = 0f;
    /// <summary>
    /// Units taken from autoSpeed per second. A spin started at 5 therefore stops after 0.25 s.
    /// </summary>
    private float decaySpeed = 20f;
    private PetAnimsCtrl petAniCtr = null;

    [HideInInspector]
    public bool isRotateAlways = false;

    [HideInInspector]
    public bool isRotatePet = false;

    /// <summary>
    /// Signed step per frame shared by the fixed-step, continuous-role and pet rotations; a
    /// negative value turns the other way.
    /// </summary>
    private float tempspeed = 0f;

    private bool autoClockwise = false;

    private bool isAutoRotate = false;

    /// <summary>
    /// Angle in degrees, from 0 up to but not including 360, that the fixed-step rotation stops at.
    /// </summary>
    private float targetY = 0;

    public GameObject BaseEffect;

    /// <summary>
    /// 0 turns weapon particles on, 1 turns them off, 2 toggles them on a timer; see CreateWeapon.
    /// </summary>
    private int wEffectState = 0;

    private UIWeaponModelController wEffectCtr;

    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
    }

    void Update()
    {
        if (isRotate)
        {
            // localEulerAngles.y is read back in the 0 to 360 range, which is why targetY is kept
            // in that range too. Once within 1 degree, the rotation snaps to the exact target and
            // stops.
            if (Mathf.Abs(playerPos.transform.localEulerAngles.y - targetY) <= 1)
            {
                isRotate = false;
                if (playerPos.transform.localEulerAngles.y != targetY)
                {
                    playerPos.transform.localEulerAngles = new Vector3(0, targetY,0);
                }
            }
            else
            {
                playerPos.transform.Rotate(Vector3.up * tempspeed);
            }
        }
        if (isAutoRotate && autoSpeed > 0)
        {
            if (autoClockwise)
            {
                playerPos.transform.Rotate(Vector3.up * autoSpeed);
            }
            else
            {
                playerPos.transform.Rotate(-Vector3.up * autoSpeed);
            }

            // Decay uses Time.deltaTime, but the rotation step above does not, so how far the
            // model spins depends on frame rate.
            autoSpeed -= Time.deltaTime * decaySpeed;

            if (autoSpeed <= 0)
            {
                autoSpeed = 0;
                isAutoRotate = false;
            }
        }

        if (isRotateAlways)
        {
            // Continuous role turning only moves while the role's animator is in an idle-tagged
            // state, so it pauses during other animations.
            if (canRotateModel()) 
                playerPos.transform.Rotate(Vector3.up * tempspeed);
        }

        if(isRotatePet)
        {
            if (canRotatePet())
                petPos.transform.Rotate(Vector3.up * tempspeed);
        }
    }

    /// <summary>
    /// Starts a fixed 36 degree turn that Update carries out at roleRotateSpeed per frame, and
    /// cancels any decaying spin.
    /// </summary>
    public void rotateModel(bool _clockwise)
    {
        tempspeed = _clockwise ? roleRotateSpeed : -roleRotateSpeed;
        float dy = _clockwise ? 36 : -36;

        // Example: from y 350 clockwise, 386 wraps to 26. From y 10 counter-clockwise, -26 becomes
        // 334.
        targetY = playerPos.transform.localEulerAngles.y + dy;
        if (targetY < 0)
            targetY += 360;
        if (targetY >= 360)
            targetY = targetY % 360;
        isAutoRotate = false;
        autoSpeed = 0;
        isRotate = true;
    }

    /// <summary>
    /// Starts a spin that slows down to a stop, and cancels any fixed-step turn that is in
    /// progress.
    /// </summary>
    public void rotateModelAuto(bool _clockwise, float _autoSpeed)
    {
        autoClockwise = _clockwise;
        autoSpeed = _autoSpeed;
        isAutoRotate = true;
        isRotate = false;
    }

    /// <summary>
    /// Turns on continuous role rotation; it stays on until a caller sets isRotateAlways to false.
    /// </summary>
    public void rotateAlways(bool _clockwise)
    {
        tempspeed = _clockwise ? roleRotateSpeed : -roleRotateSpeed;
        if (isRotate) isRotate = false;
        isRotateAlways = true;
    }

    public bool canRotateModel()
    {
        bool can = false;
        // Checks lastPlayerAni rather than playerAni, so a role that was just created can rotate
        // before DestroyPlayer1 has promoted it.
        if(lastPlayerAni != null) {
            // Only layer 0 of the animator is checked for the idle tag.
            if (lastPlayerAni.animator.GetCurrentAnimatorStateInfo(0).IsTag("UIRolesIdle")) {
                can = true;
            }
        }
        return can;
    }

    /// <summary>
    /// Shares tempspeed with role rotation, so this call also changes the direction and speed of
    /// any role rotation that is running.
    /// </summary>
    public void rotatePet(bool _clockwise)
    {
        tempspeed = _clockwise ? roleRotateSpeed : -roleRotateSpeed;
        isRotatePet = true;
    }

    public bool canRotatePet()
    {
        bool can = false;
        if (petAniCtr != null)
        {
            if (petAniCtr.petAnimator.GetCurrentAnimatorStateInfo(0).IsTag("UIPetIdle"))
            {
                can = true;
            }
        }
        return can;
    }

    /// <summary>
    /// 是否是下一个模型
    /// </summary>
    /// <param name="_isNext"></param>
    public void SetIsNextModel(bool _isNext)
    {
        isNextModel = _isNext;
    }

    public void SetChoiceRole(int _roleId,bool _showWingsUI = false)
    {
        roleId = _roleId;
        showWingsUI = _showWingsUI;
        LookRole();
    }

    /// <summary>
    /// Rebuilds the weapon model, which reads wEffectState, so the effect state has to be stored
    /// first.
    /// </summary>
    public void SetChoiceWeapon(int _weaponId,int _effectState = 0)
    {
        weaponId = _weaponId;
        wEffectState = _effectState;
        LookWeapon();
        ShowShaderAni();
    }

    public void SetChoicePet(int _petId)
    {
        petId = _petId;
        LookPet();
    }
    public void SetChoiceDevice(int _deviceId)
    {
        deviceId = _deviceId;
        LookDevice();
    }
    public void ShowShaderAni()
    {
    }

    /// <summary>
    /// Hides the weapon, resets the model root rotation, and turns the role anchor to face 180
    /// degrees before the model swap is scheduled.
    /// </summary>
    public void LookRole()
    {

        if (weaponModel != null)
        {
            weaponModel.SetActive(false);
        }
        
        InitModelPos();

        playerPos.transform.localEulerAngles = new Vector3(0, 180, 0);
        CreateRole();

        lastRoleId = roleId;
    }

    /// <summary>
    /// Hides both the current role and any role still waiting to be swapped in, then rebuilds the
    /// weapon.
    /// </summary>
    public void LookWeapon()
    {
        if (playerModel != null)
        {
            playerModel.SetActive(false);
            playerAni.HideWeaponParticle();
        }

        if(lastPlayer != null)
        {
            lastPlayer.SetActive(false);
        }

        CreateWeapon();

        InitModelPos();
    }

    void LookPet()
    {
        if (playerModel != null)
        {
            playerModel.SetActive(false);
            playerAni.HideWeaponParticle();
        }
        if (weaponModel != null)
        {
            weaponModel.SetActive(false);
        }
        CreatePet();
    }

    /// <summary>
    /// Clears the pet anchor, then attaches the new pet. It also gives the pet's animation
    /// controller and its loop interval to the pet selection panel, whose instance must exist here.
    /// </summary>
    void CreatePet()
    {
        petPos.DeleteAllChild();
        GameObject model = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.UILib);
        model.transform.SetParentAndInit(petPos);
        petAniCtr = model.GetComponent<PetAnimsCtrl>();
        PetChooseUI.instance.petAnisCtrl = petAniCtr;
        PetChooseUI.instance.tempPlayTime = petAniCtr.LoopSelectInterval;
        petAniCtr.PlayUISelect(petId, true);
    }

    void LookDevice()
    {
        if (playerModel != null)
        {
            playerModel.SetActive(false);
            playerAni.HideWeaponParticle();
        }
        if (weaponModel != null)
        {
            weaponModel.SetActive(false);
        }
    }
    /// <summary>
    /// 创建武器
    /// </summary>
    void CreateWeapon()
    {
        HowinLog.Log("CreateWeapon");
        if (weaponModel != null)
        {
            //重新生成前先销毁武器
            UnityEngine.Object.Destroy(weaponModel);
        }
        weaponModel = EquipManagerV2.instance.GetEquipModel(weaponId);
        weaponModel.transform.SetParentAndInit(weaponPos.transform);
        // The model is moved to the UI layer so the preview camera renders it.
        weaponModel.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));

        wEffectCtr = weaponModel.GetComponent<UIWeaponModelController>();
        // Stops any toggle loop from the previous weapon. Stopping by name only works because the
        // loop is also started by name below.
        StopCoroutine("toggleWeaponEffect");
        // A value other than 0, 1 or 2 leaves the particle setting as the prefab has it.
        switch (wEffectState)
        {
            case 0:
                wEffectCtr.SetPars(true);
                break;
            case 1:
                wEffectCtr.SetPars(false);
                break;
            case 2:
                StartCoroutine("toggleWeaponEffect");
                break;
        }

        EquipAttribute eatt = EquipManagerV2.instance.GetEquipAttribute(weaponId);
        // An evolution level of 1 shows the Common state; any other level shows Common2.
        if (eatt.m_EvoLevel == 1)
        {
            wEffectCtr.ShowEvoState(WeaponEvoQuality.Common);
        }
        else
        {
            wEffectCtr.ShowEvoState(WeaponEvoQuality.Common2);
        }
    }

    private IEnumerator toggleWeaponEffect()
    {
        bool s = true;
        // Loops until StopCoroutine or until this object is disabled. It switches particles on and
        // off every 3.5 seconds, starting with on.
        while (true)
        {
            wEffectCtr.SetPars(s);
            s = !s;
             yield return new WaitForSeconds(3.5f);
        }
    }
    /// <summary>
    /// 展示人物模型
    /// </summary>
    void CreateRole()
    {
        {
            // An existing role is only hidden here, because NextPlayerIn and DestroyPlayer1
            // destroy it later. With no current role, leftover children of the anchor are cleared
            // instead.
            if (playerModel != null)
            {
                playerModel.SetActive(false);
            }
            else
            {
                playerPos.transform.DeleteAllChild();
            }
        }

        // Invoke looks the method up by its name, so renaming NextPlayerIn would quietly stop role
        // swaps.
        Invoke("NextPlayerIn", 0.2f);
    }

    /// <summary>
    /// Shows the current role again and plays its select animation. If there is no current role, it
    /// goes back to CreateRole.
    /// </summary>
    void ShowRoleAni()
    {
        if (playerModel != null)
        {
            playerModel.SetActive(true);
            // Example: roleId 101 gives index 1 and item id 851; the weapon is equipped only if
            // that item's count is above 0.
            int _roleId = roleId - 100;

            //武器获得 日本出武器
            int _sID = _roleId + 850;
            Item tmpItemJP = ItemManager.instance.GetItem(_sID);
            if (tmpItemJP.Count > 0)
            {
                playerAni.EquipWeapon(true);
            }

            playerAni.PlaySelect(roleId - 100, isNextModel, true, true);
        }
        else
        {
            CreateRole();
        }
    }

    public void NextPlayerIn()
    {
        //重新创建当前的模型
        if (lastPlayer != null && lastPlayer != playerModel)
        {
            UnityEngine.Object.Destroy(lastPlayer);
        }
        // The new model goes into lastPlayer, while playerModel still points at the old, hidden
        // one.
        lastPlayer = playerPos.transform.AddChild(RoleManager.instance.GetRoleModelWithWeapon(roleId));
        lastPlayer.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
        lastPlayerAni = lastPlayer.GetComponent<UIAnimatorControl>();

        // Hands the new animation controller to the roles panel only if that panel exists.
        if (RolesPanel.instance != null)
        {
            RolesPanel.instance.roleAnimCtl = lastPlayerAni;
            RolesPanel.instance.tempPlayTime = lastPlayerAni.LoopSelectInterval;
            RolesPanel.instance.IsInUpgradeIdle = false;
        }


        // In wings view, the wing select animation plays on its own and WingsPanel.instance must
        // exist.
        if (showWingsUI)
        {
            lastPlayerAni.HideOpenParticle();
            lastPlayerAni.PlayWingSelect(roleId - 100, true, true);
            WingsPanel.instance.roleAniCtr = lastPlayerAni;
        }
        else
        {
            //武器获得 日本出武器
            int _sID = roleId - 100 + 850;
            Item tmpItemJP = ItemManager.instance.GetItem(_sID);
            // Example: roleId 102 checks item 852 for the weapon and item 502 for the wing. With
            // the weapon owned, the wing animation plays first with both flags false, then the
            // weapon is equipped and the select animation plays.
            if (tmpItemJP.Count > 0)
            {
                int _wingId = roleId - 100 + 500;
                Item tmpItemWing = ItemManager.instance.GetItem(_wingId);
                if (tmpItemWing.Count > 0)
                    lastPlayerAni.PlayWingSelect(roleId - 100, false, false);

                lastPlayerAni.EquipWeapon(true);
                lastPlayerAni.PlaySelect(roleId - 100, isNextModel, true, false);
            }
            else
            {
                int _wingId = roleId - 100 + 500;
                Item tmpItemWing = ItemManager.instance.GetItem(_wingId);
                if(tmpItemWing.Count > 0)
                    lastPlayerAni.PlayWingSelect(roleId - 100, true, true);
                else
                    lastPlayerAni.PlaySelect(roleId - 100, isNextModel, true, true);
            }
        }
        // Scheduled 0.4 s later, so the old model is dropped 0.6 s after CreateRole.
        Invoke("DestroyPlayer1", 0.4f);
    }

    /// <summary>
    /// Makes the newest role current. The first block also destroys the old model. The second block
    /// covers the case with no earlier model and is harmless when the first has already run.
    /// </summary>
    void DestroyPlayer1()
    {
        if (playerModel != null && lastPlayer != null && playerModel != lastPlayer)
        { 
            //替换模型和ani
            UnityEngine.Object.Destroy(playerModel);
            playerModel = lastPlayer;
            playerAni = lastPlayerAni;
        }

        if (lastPlayer != null)
        {
            playerModel = lastPlayer;
            playerAni = lastPlayerAni;
        }
    }

    /// <summary>
    /// 动画出现动画
    /// </summary>
    public void ShowBuyMode()
    {
        //播放角色动画
        modelPos.DOLocalMoveX(0, 0.8f);
    }

    /// <summary>
    /// 战斗准备场景
    /// </summary>
    public void ShowUpgradeModel()
    {
        //播放角色动画
        modelPos.DOLocalMoveX(-34, 0.8f);
    }

    /// <summary>
    /// Turns the shared model root, not the role anchor. The angle is length times roleRotateSpeed,
    /// so a length of 10 at speed 2 turns it 20 degrees.
    /// </summary>
    public void RotateModel(float length)
    {
        modelPos.Rotate(Vector3.up, length * roleRotateSpeed);
    }

    public void InitModelPos() {
        modelPos.transform.localRotation = Quaternion.identity;
    }

    public void CameraMoveRight()
    {
    }
    public void CameraMoveLeft()
    {
    }

    /// <summary>
    /// Writes the chosen pet, fixed weapon and wing ids, the difficulty and the next chapter to
    /// game data before leaving the scene.
    /// </summary>
    public void StartGame()
    {
        GameDataManager.setVal(G_DataType.CHOICE_PET_ID, PetManager.SharedPetManager().m_OnBoatPetId);
        GameDataManager.setVal(G_DataType.CHOICE_WEAPON_ID, 1);
        GameDataManager.setVal(G_DataType.CHOICE_WING_ID, 1);

        GameDataManager.setVal(G_DataType.CurGameLevel, LTUIInterface.instance.UIGameDifficulty); //修改难度 

        // The next challenge level is asked for twice, and both the chapter value and CurLevelID
        // come from it.
        GameDataManager.setVal(G_DataType.CurGameChapter, ModelLevelManager.instance.getNextChanllegeLevel());

        ModelLevelManager.instance.CurLevelID = ModelLevelManager.instance.getNextChanllegeLevel();

        LTUIInterface.instance.GoToLevelModelScene();
    }
    public void HideScCamera()
    {
        scCamera.enabled = false;
    }
    public void ShowScCamera()
    {
        scCamera.enabled = true;
    }

    //人物升级效果
    public void ShowRoleUpgrade(int _roleId)
    {
        if (playerAni != null)
        {
            playerAni.PlayUpgrade(_roleId);
        }
    }
    //武器升级效果
    public void ShowWeaponUpgrde()
    {
        if (weaponModel != null)
        {
            // The upgrade effect is created at the world origin with no parent.
            Instantiate(upgradeParObj, Vector3.zero, Quaternion.identity);
        }
    }

    public void ShowDeviceUpgrade()
    {
        Instantiate(upgradeParObj, Vector3.zero, Quaternion.identity);
    }

    //生命升级效果
    public void ShowBaseUpEffect()
    {
        // Turning the object off and then on again restarts its effects even when it is already
        // active.
        BaseEffect.SetActive(false);
        BaseEffect.SetActive(true);
    }

    /// <summary>
    /// Replaces the role straight away with no delayed swap. It sets lastPlayer and lastPlayerAni
    /// but leaves playerModel and playerAni as they were.
    /// </summary>
    public void ShowRoleIdle(int roleId)
    {
        playerPos.transform.DeleteAllChild();
        playerPos.transform.localEulerAngles = new Vector3(0, 180, 0);
        lastPlayer = playerPos.transform.AddChild(RoleManager.instance.GetRoleModelWithWeapon(roleId));
        lastPlayer.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
        lastPlayerAni = lastPlayer.GetComponent<UIAnimatorControl>();
        lastPlayerAni.PlayIdle(roleId);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void ClearPos()
    {
        playerPos.transform.DeleteAllChild();
        weaponPos.transform.DeleteAllChild();
    }

    public SimpleTweenAni[] CameraAnis;
    public PreviewBox PrevBox;

    public SimpleTweenAni BottAni;
    /// <summary>
    /// When isShowFightUI is true the camera tweens move forward, otherwise in reverse. With useAni
    /// false they jump straight to the end position.
    /// </summary>
    public void ToggleCameraAni(bool isShowFightUI,bool useAni)
    {
        if (isShowFightUI)
        {
            foreach(SimpleTweenAni ani in CameraAnis)
            {
                if (useAni)
                    ani.PlayForward();
                else
                    ani.transform.localPosition = ani.to ;
            }
        }
        else
        {
            foreach (SimpleTweenAni ani in CameraAnis)
            {
                if (useAni)
                    ani.PlayReverse();
                else
                {
                    ani.transform.localPosition = ani.from ;
                }
            }
        }
    }

    public void OnBottAniEnd()
    {
        RolesPanel.instance.PlayBottBtnInitAni();
    }
}
