/*
 * Stages 3D previews of roles, devices, pets and weapons for the UI. ShowRole, ShowDevice, ShowPet
 * and ShowWeapon switch to the skill camera, trigger a camera move and spawn a model under RolePos
 * or PetPos. They record what is shown in ctype, prevId and an animator controller, then arm a
 * loop timer. All but ShowRole also rebuild obstacle targets tied to the model's hit handler.
 * Update replays the same preview each time the timer runs out. CreateWeapon and CreatePet use the
 * left and right UI cameras instead. Reset hides everything and resets the skill controller that
 * matches the last preview type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PreviewBox : MonoBehaviour
{
    //巡回时间
    private bool loopAni = false;
    /// <summary>
    /// Seconds left until the next replay. Each Show method and each replay reload it from the
    /// controller's loop time.
    /// </summary>
    private float loopTime = 8f;
    /// <summary>
    /// Id that Update replays; its meaning depends on ctype. It is roleId minus 100 for roles, the
    /// device id, the converted pet index, or the weapon id.
    /// </summary>
    private int prevId = 0;

    public Transform RolePos;           //角色位置(展示武器与角色技能时由它实例化模型)
    public Animator CameraAniCtl;       //相机动画
    public Transform PetPos;            //宠物位置(展示宠物技能时由它实例化模型)
    //角色模型所在UI(僚机一定位置 = 显示角色&武器;僚机二定位置 = 显示武器;两相机送显现）
    public GameObject UIShowCameraL;
    public Transform UWeaponPosL;
    public Transform UWeaponPos2L;       //预览模式：将此对象的模型看成右边那个对象
    //角色模型所在UI（僚机一定位置 = 显示角色&武器;僚机二定位置 = 显示武器;两AI控制器相机交替展现）
    public Transform UWeaponPosR;
    public Transform UWeaponPos2R;
    public GameObject UIShowCameraR;
    //宠物模型所在UI(显示原形与神形)
    public Transform[] UPetPosL;
    public Transform[] UPetPosR;
    //礼盒所在位置
    public Transform WeaponGiftPos;
    public GameObject GiftPref;
    public GameObject RobotGift;
    //被攻击的目标
    [HowinInspectorLabel("被攻击的物体预制体(宠物预览)")]
    public GameObject ObstaclePref_pet;
    [HowinInspectorLabel("被攻击的物体预制体(武器预览)")]
    public GameObject ObstaclePref_weapon;
    [HowinInspectorLabel("被攻击的物体预制体(神光棒预览)")]
    public GameObject ObstaclePref_device;
    [HowinInspectorLabel("被攻击的物体位置")]
    public Transform[] ObstaclePos;


    private UIAnimatorControl roleAniCtr;    //当前角色的动画控制器（包括了武器发射子弹时的动画控制）
    private PetAnimsCtrl petAnisCtr;        //当前宠物的动画控制器（包括了宠物发射子弹时的动画控制）
    /// <summary>
    /// Starts as device, the enum's zero value. Reset null-checks the controllers, so calling it
    /// before any preview skips the controller reset.
    /// </summary>
    private showType ctype;                 //当前显示类型
    /// <summary>
    /// Captured in Start. Reset and every replay move the camera back to this position.
    /// </summary>
    private Vector3 cameraDefaultPos;       //原始相机位置
    /// <summary>
    /// Set by CreatePet and read by RefreshEvoState. A max-state CreatePet leaves it unchanged.
    /// </summary>
    private PetAnimsCtrl petCtrL;          //展示宠物动画时，用来控制左边的宠物模型
    private PetAnimsCtrl petCtrR;          //展示右宠物模型模型动画

    enum cameraType
    {
        showSkill = 0,      //技能播放相机
        showUI,          //UI播放相机
    }


    public void Start()
    {
        // Hides both UI cameras, the skill camera and RobotGift before anything is previewed.
        showScene(false, cameraType.showSkill);

        //原始相机坐标
        cameraDefaultPos = CameraAniCtl.transform.localPosition;
    }
    enum showType
    {
        device = 0,
        pet = 1,
        weapon = 2,
        role = 3
    }
    /// <summary>
    /// 显示角色
    /// </summary>
    /// <param name="visible"></param>
    /// <param name="camera"></param>
    void showScene(bool visible, cameraType _type = cameraType.showSkill)
    {
        // When visible, either the skill camera or both UI cameras are on, never both. When
        // hidden, all three cameras and RobotGift are switched off.
        if (visible)
        {
            CameraAniCtl.gameObject.SetActive(_type == cameraType.showSkill);
            UIShowCameraL.SetActive(_type == cameraType.showUI);
            UIShowCameraR.SetActive(_type == cameraType.showUI);
        }
        else
        {
            CameraAniCtl.gameObject.SetActive(false);
            UIShowCameraL.SetActive(false);
            UIShowCameraR.SetActive(false);
            RobotGift.SetActive(false);
        }
    }
    /// <summary>
    /// 显示角色与武器
    /// </summary>
    /// <param name="roleId"></param>
    public void ShowRole(int roleId)
    {
        showScene(true, cameraType.showSkill);
        //播放动画
        CameraAniCtl.SetTrigger("CameraMove");
        // CameraMoveType picks the camera path for each preview: 3 for role, 0 for device, 1 for
        // pet, 2 for weapon, and -1 in Reset.
        CameraAniCtl.SetInteger("CameraMoveType", 3);
        //实例化角色及武器
        GameObject roleWR = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleId));
        UIAnimatorControl roleCtr = roleWR.GetComponent<UIAnimatorControl>();
        //播放选人动画
        roleCtr.PlaySelect(roleId - 100, true, true, true);
        //使用选人动画的时间作为巡回间隔时间
        loopTime = roleCtr.LoopSelectInterval;
        // Role ids are offset by 100. roleId 101 sends index 1 to PlaySelect, and Update uses the
        // same index for replays.
        prevId = roleId - 100;
        roleAniCtr = roleCtr;
        //设置为显示时为显示角色
        ctype = showType.role;
        //设置荡回动画
        loopAni = true;
    }
    /// <summary>
    /// 显示神光棒
    /// </summary>
    /// <param name="deviceId"></param>
    public void ShowDevice(int deviceId)
    {
        showScene(true, cameraType.showSkill);
        //播放动画
        CameraAniCtl.SetTrigger("CameraMove");
        CameraAniCtl.SetInteger("CameraMoveType", 0);
        //设置序列
        CameraAniCtl.SetInteger("RoleIndex", deviceId - DeviceManager.instance.DeviceStartId);
        //实例化角色及神光棒
        int roleid = deviceId - DeviceManager.instance.DeviceStartId + 100;
        GameObject roleWR = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleid));
        UIAnimatorControl roleCtr = roleWR.GetComponent<UIAnimatorControl>();
        //播放"大招"技能(序列动画，中心位置的子弹与三边的子弹时同时进行的)
        roleCtr.PlayDeviceSkill(deviceId);
        //设置循环时间
        loopTime = roleCtr.DeviceLoopTime;
        //保存
        roleAniCtr = roleCtr;
        prevId = deviceId;
        //设置为显示神光棒
        ctype = showType.device;
        //设置荡回动画
        loopAni = true;

        //创建目标物
        for (int i = 0; i < ObstaclePos.Length; i++)
        {
            // Each slot is emptied before a target is added, so repeated previews keep one target
            // per slot. Each target is set up with the device controller's HitBlood_device.
            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_device);
            obs.GetComponentInChildren<UIObstacleCtr>().init(roleAniCtr.HitBlood_device);
        }
    }
    /// <summary>
    /// 显示神兽
    /// </summary>
    public void ShowPet(int petId)
    {
        showScene(true, cameraType.showSkill);
        //播放动画
        CameraAniCtl.SetTrigger("CameraMove");
        CameraAniCtl.SetInteger("CameraMoveType", 1);
        GameObject petModel = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.Show);
        petModel.transform.SetParentAndInit(PetPos);
        PetAnimsCtrl petCtr = petModel.GetComponent<PetAnimsCtrl>();
        // Turns the pet id into a 1-based index for the animation calls: 31 becomes 1, 33 becomes
        // 3. prevId stores the converted value.
        petId = petId - 31 + 1;
        // Without a PetAnimsCtrl, the model stays under PetPos but looping stops and no targets
        // are built. ctype and petAnisCtr keep their earlier values.
        if (petCtr == null)
        {
            loopAni = false;
            return;
        }
        // The pet targets below rely on petAnisCtr, which is assigned after this call.
        petCtr.PlaySkill(petId);
        //使用发射一次子弹的时间得到预览时间
        loopTime = petCtr.LoopSkillTime;
        //保存
        petAnisCtr = petCtr;
        prevId = petId;
        //设置显示的是神兽
        ctype = showType.pet;
        //设置荡回动画
        loopAni = true;

        //创建目标物
        for (int i = 0; i < ObstaclePos.Length; i++)
        {
            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_pet);
            obs.GetComponentInChildren<UIObstacleCtr>().init(petAnisCtr.HitBlood);
        }
    }
    /// <summary>
    /// 显示武器
    /// </summary>
    public void ShowWeapon(int weaponId)
    {
        showScene(true, cameraType.showSkill);
        //播放动画
        CameraAniCtl.SetTrigger("CameraMove");
        CameraAniCtl.SetInteger("CameraMoveType", 2);
        // Role id from weapon id: weaponId minus EquipStartId, plus 100.
        int roleId = weaponId - EquipManagerV2.instance.EquipStartId + 100;
        //实例化角色及武器
        GameObject roleWR = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleId));
        UIAnimatorControl roleCtr = roleWR.GetComponent<UIAnimatorControl>();
        //下车
        roleCtr.EquipWeapon(true);
        //播放选人动画
        roleCtr.PlaySelect(roleId - 100, true, true, false);
        //播放时间技能
        roleCtr.PlayPlayerWeaponSkillAni();
        //保存
        loopTime = roleCtr.WeaponLoopTime;
        roleAniCtr = roleCtr;
        prevId = weaponId;
        //设置为显示武器
        ctype = showType.weapon;
        //设置荡回动画
        loopAni = true;

        //创建目标物
        for (int i = 0; i < ObstaclePos.Length; i++)
        {
            // Same per-slot rebuild as the device preview, but with the weapon prefab and
            // HitBlood_weapon.
            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_weapon);
            obs.GetComponentInChildren<UIObstacleCtr>().init(roleAniCtr.HitBlood_weapon);
        }
    }
    /// <summary>
    /// 显示武器礼盒
    /// </summary>
    public void ShowWeaponGift()
    {
        // Adds a new gift instance under WeaponGiftPos on every call. Reset does not clear
        // WeaponGiftPos.
        UI_TransformExtension.AddChild(WeaponGiftPos, GiftPref);
    }
    public void ShowRobotGift()
    {
        RobotGift.SetActive(true);
    }
    /// <summary>
    /// 恢复默认状态
    /// </summary>
    public void Reset()
    {
        // Also hides RobotGift, which ShowRobotGift may have turned on.
        showScene(false, cameraType.showSkill);
        //恢复默认值
        CameraAniCtl.transform.localPosition = cameraDefaultPos;
        //播放默认动画
        CameraAniCtl.SetTrigger("CameraMove");
        CameraAniCtl.SetInteger("CameraMoveType", -1);
        //清空预制体
        UI_TransformExtension.DeleteAllChild(RolePos);
        UI_TransformExtension.DeleteAllChild(PetPos);
        //停止动画
        loopAni = false;
        //恢复子弹动画控制器

        switch (ctype)
        {
            // Only the controller for the last preview type is reset. A role preview has no case
            // and needs no skill reset.
            case showType.device:
                if (roleAniCtr != null)
                    roleAniCtr.ResetDeviceSkillCtr();
                break;
            case showType.pet:
                if (petAnisCtr != null)
                    petAnisCtr.ResetAllSkillCtr();
                break;
            case showType.weapon:
                if (roleAniCtr != null)
                    roleAniCtr.ResetWeaponSkillCtr();
                break;
        }
    }
    void Update()
    {
        if (loopAni)
        {
            loopTime -= Time.deltaTime;
            // On expiry, the camera returns to its default position and the move trigger fires
            // again. The trigger reuses the CameraMoveType the preview set.
            if (loopTime <= 0)
            {
                //恢复默认
                CameraAniCtl.transform.localPosition = cameraDefaultPos;
                //播放默认动画
                CameraAniCtl.SetTrigger("CameraMove");
                switch (ctype)
                {
                    // Targets are rebuilt before the device skill restarts, so each run starts
                    // with fresh targets.
                    case showType.device:
                        roleAniCtr.ResetDeviceSkillCtr();
                        //创建目标物
                        for (int i = 0; i < ObstaclePos.Length; i++)
                        {
                            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
                            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_device);
                            obs.GetComponentInChildren<UIObstacleCtr>().init(roleAniCtr.HitBlood_device);
                        }
                        //设置循环时间
                        loopTime = roleAniCtr.DeviceLoopTime;
                        roleAniCtr.PlayDeviceSkill(prevId);
                        break;
                    case showType.pet:
                        // prevId already holds the converted pet index, so PlaySkill gets the same
                        // value ShowPet used.
                        petAnisCtr.ResetAllSkillCtr();
                        //创建目标物
                        for (int i = 0; i < ObstaclePos.Length; i++)
                        {
                            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
                            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_pet);
                            obs.GetComponentInChildren<UIObstacleCtr>().init(petAnisCtr.HitBlood);
                        }

                        //使用发射一次子弹的时间得到预览时间
                        loopTime = petAnisCtr.LoopSkillTime;
                        PetAttribute pa = PetManager.SharedPetManager().GetPetAttribute(prevId - 1);
                        PetSkill skill = pa.GetSkill(0);
                        petAnisCtr.PlaySkill(prevId);
                        break;
                    // The weapon replay destroys the role model under RolePos and spawns a new
                    // one. It then switches roleAniCtr to the new model's controller before
                    // restarting the weapon skill.
                    case showType.weapon:
                        roleAniCtr.ResetWeaponSkillCtr();
                        //创建目标物
                        for (int i = 0; i < ObstaclePos.Length; i++)
                        {
                            UI_TransformExtension.DeleteAllChild(ObstaclePos[i]);
                            GameObject obs = UI_TransformExtension.AddChild(ObstaclePos[i], ObstaclePref_weapon);
                            obs.GetComponentInChildren<UIObstacleCtr>().init(roleAniCtr.HitBlood_weapon);
                        }


                        //实例化角色及武器
                        UI_TransformExtension.DeleteAllChild(RolePos);
                        // prevId holds the weapon id here, so this gives the same role id
                        // ShowWeapon computed.
                        int roleId = prevId - EquipManagerV2.instance.EquipStartId + 100;
                        GameObject roleWR = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleId));
                        roleAniCtr = roleWR.GetComponent<UIAnimatorControl>();
                        loopTime = roleAniCtr.WeaponLoopTime;
                        //下车
                        roleAniCtr.EquipWeapon(true);
                        //播放选人动画
                        roleAniCtr.PlaySelect(prevId - EquipManagerV2.instance.EquipStartId, true, true, false);
                        //播放时间技能
                        roleAniCtr.PlayPlayerWeaponSkillAni();

                        break;
                    // A role replay keeps the existing model; it only hides particles and plays
                    // the select animation again.
                    case showType.role:
                        loopTime = roleAniCtr.LoopSelectInterval;
                        roleAniCtr.HideRoleParticle();
                        roleAniCtr.PlaySelect(prevId, true, true, true);
                        break;
                }
            }
        }
    }
    #region UI模型控制接口
    /// <summary>
    /// UI相机显示武器
    /// </summary>
    ///<param name="inImbue">从武器界面打开预览时为true，其他方式打开预览传入false</param>
    /// <param name="isMaxState">显示的物体是否是满级状态</param>
    public void CreateWeapon(int weaponId, bool inImbue, bool isMaxState)
    {
        // Switches from the skill camera to both UI cameras. Earlier weapon and pet UI models are
        // then removed from every slot.
        showScene(true, cameraType.showUI);

        //清空原来的物体
        clearUIPos();

        // In max state, one model appears on the right only. Otherwise the weapon appears on both
        // sides, and only the right one receives inImbue.
        if (isMaxState)
        {
            //满级状态显示相机右边的物体
            GameObject ins;
            // Weapon 856 uses the alternate slots UWeaponPos2L and UWeaponPos2R instead of the
            // default slots.
            if (weaponId == 856)
                ins = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPos2R);
            else
                ins = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPosR);
            // Sets the UI layer on the model and all its children.
            ins.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            UIWeaponModelController cuwmcr2 = ins.GetComponent<UIWeaponModelController>();
            cuwmcr2.SetPars(inImbue);
        }
        else
        {
            //左边的物体对应左边UI相机,右边的物体对应右边UI相机
            GameObject insL, insR;
            if (weaponId == 856)
            {
                insL = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPos2L);
                insR = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPos2R);
            }
            else
            {
                insL = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPosL);
                insR = EquipManagerV2.instance.GetEquipModel(weaponId, UWeaponPosR);
            }
            insL.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            insR.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            UIWeaponModelController cuwmcr1 = insL.GetComponent<UIWeaponModelController>();
            UIWeaponModelController cuwmcr2 = insR.GetComponent<UIWeaponModelController>();
            cuwmcr1.SetPars(false);
            cuwmcr2.SetPars(inImbue);
        }
    }
    /// <summary>
    /// ui相机显示宠物
    /// </summary>
    /// <param name="petId"></param>
    public void CreatePet(int petId, bool isMax, int curEvoLevel)
    {

        //左边的物体对应左边UI相机,右边的物体对应右边UI相机
        Transform UPetPosLCur;
        Transform UPetPosRCur;
        // Pet 33 uses slot 1 and pet 34 uses slot 2 of both arrays; every other pet uses slot 0.
        // UPetPosL and UPetPosR therefore need three entries for these pets.
        if (petId == 33)
        {
            UPetPosLCur = UPetPosL[1];
            UPetPosRCur = UPetPosR[1];
        }
        else if (petId == 34)
        {
            UPetPosLCur = UPetPosL[2];
            UPetPosRCur = UPetPosR[2];
        }
        else
        {
            UPetPosLCur = UPetPosL[0];
            UPetPosRCur = UPetPosR[0];
        }
        showScene(true, cameraType.showUI);

        //清空原来的模型
        clearUIPos();
        // In max state, a single model goes on the right, and only petCtrR is updated.
        if (isMax)
        {
            //最满进化状态直接创建在右边
            GameObject goMax = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.Show);
            goMax.transform.SetParentAndInit(UPetPosRCur);
            goMax.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            petCtrR = goMax.GetComponent<PetAnimsCtrl>();
        }
        else
        {
            //左边的物体对应左边UI相机,右边的物体对应右边UI相机
            GameObject goL = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.Show);
            goL.transform.SetParentAndInit(UPetPosLCur);
            petCtrL = goL.GetComponent<PetAnimsCtrl>();
            // The left model of pet 36 plays its stay animation. Every other left model has its
            // Animator disabled.
            if (petId == 36)
            {
                petCtrL.PlayStay(petId);
            }
            else
            {
                petCtrL.petAnimator.enabled = false;
            }

            GameObject goR = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.Show);
            goR.transform.SetParentAndInit(UPetPosRCur);
            petCtrR = goR.GetComponent<PetAnimsCtrl>();


            goL.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
            goR.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));
        }
    }

    /// <summary>
    /// 清空所有的ui模型子物体
    /// </summary>
    void clearUIPos()
    {
        // Removes models from every weapon and pet UI slot, so switching between weapon and pet
        // previews leaves nothing behind.
        UI_TransformExtension.DeleteAllChild(UWeaponPosL);
        UI_TransformExtension.DeleteAllChild(UWeaponPos2L);
        UI_TransformExtension.DeleteAllChild(UWeaponPosR);
        UI_TransformExtension.DeleteAllChild(UWeaponPos2R);

        foreach (var item in UPetPosL)
        {
            UI_TransformExtension.DeleteAllChild(item);
        }
        foreach (var item in UPetPosR)
        {
            UI_TransformExtension.DeleteAllChild(item);
        }
    }

    public void RefreshEvoState(bool ismax, int curEvoLevel)
    {
        // Expects CreatePet to have run with the same max flag. Max uses only petCtrR. Otherwise,
        // level 1 shows Common on the left and Elite on the right, and level 2 shows Elite and
        // Epic. Any other level shows Epic on both sides.
        if (ismax)
        {
            petCtrR.ShowEvoPart(PetEvoQuality.Epic);
        }
        else
        {
            switch (curEvoLevel)
            {
                case 1:
                    petCtrL.ShowEvoPart(PetEvoQuality.Common);
                    petCtrR.ShowEvoPart(PetEvoQuality.Elite);
                    break;
                case 2:
                    petCtrL.ShowEvoPart(PetEvoQuality.Elite);
                    petCtrR.ShowEvoPart(PetEvoQuality.Epic);
                    break;
                default:
                    petCtrL.ShowEvoPart(PetEvoQuality.Epic);
                    petCtrR.ShowEvoPart(PetEvoQuality.Epic);
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// 下一个动效
    /// </summary>
    /// <param name="target"></param>
    public void PlayNextTween3(GameObject target)
    {
        // Pauses the DOTween tweens registered under this target.
        DOTween.Pause(target);
    }

    public void HideRobotGiftCamera()
    {
        // Needs a Camera somewhere under RobotGift.
        RobotGift.GetComponentInChildren<Camera>().enabled = false;
    }

    public void ShowRobotGiftCamera()
    {
        RobotGift.GetComponentInChildren<Camera>().enabled = true;
    }
}
