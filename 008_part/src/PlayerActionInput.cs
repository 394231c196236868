/*
 * Runs one configured PlayerAction the first time a collider tagged Player enters after each
 * enable; isTriggered blocks repeats until OnEnable resets it. The actions reach shared singletons
 * such as PlayerControl, SkillManager, GroundManager, CameraFollow and LTUIInterface, or send
 * events through GameEventDispatcher. prefab, objTrans and iParam are read only by the actions
 * that use them.
 */
using UnityEngine;

public class PlayerActionInput : MonoBehaviour
{

    public PlayerAction action = PlayerAction.SwipeRight;

    public GameObject prefab;

    public Transform objTrans;

    public int iParam;

    bool isTriggered;

    void OnEnable()
    {
        isTriggered = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isTriggered) return;
        // Other colliders neither run the action nor set isTriggered, so the trigger stays armed
        // for the player.
        if (col.CompareTag("Player"))
        {
            isTriggered = true;
            switch (action)
            {
                case PlayerAction.SwipeRight:
                    PlayerControl.Instance.characterState.HandleSwipe(SwipeDir.Right);//触发右移
                    break;
                case PlayerAction.ShowFog:
                    CameraFollow.Instance.ShowFog(0f);
                    break;
                case PlayerAction.ForbidSkill:
                    // Stops the fly and grow-up skills before blocking further skill use.
                    SkillManager.Instance.skillControl.EndFly();
                    SkillManager.Instance.skillControl.EndGrowUp();
                    SkillManager.Instance.canUseSkill = false;
                    break;
                case PlayerAction.CanUseSkill:
                    SkillManager.Instance.canUseSkill = true;
                    break;
                case PlayerAction.TestPet:

                    int IsStudyPet = GameDataManager.getVali(G_DataType.Guide_Write, false);
                    // The panel opens only when the character is not grown up and the Guide_Write
                    // value is zero or less.
                    if (!PlayerControl.Instance.character.isGrowUp && GameDataManager.getVali(G_DataType.Guide_Write,false) <= 0)
                    {
                        LTUIInterface.instance.ShowTestPetPanl();
                    }
                    break;
                case PlayerAction.ChangeMoveDirect:

                    GroundManager.Instance.ReverseMoveDirection(true);
                    PlayerControl.Instance.character.isRunBack = true;

                    break;
                case PlayerAction.StopAndDefense:
                    // Stops player input and passes the defense setup to attackCtrl: driverId from
                    // iParam, the tower controller from prefab when it is set, and a
                    // MonsterGeneratorManager from this same object, which may be null.
                    PlayerControl.Instance.EnableInput = false;
                    PlayerControl.Instance.character.trackId = 0;
                    PlayerControl.Instance.attackCtrl.driverId = iParam;
                    if (prefab != null)
                        PlayerControl.Instance.attackCtrl.defenseTowerCtrl = prefab.GetComponent<DefenseTowerCtrl>();
                    PlayerControl.Instance.attackCtrl.monsterGenManager = this.GetComponent<MonsterGeneratorManager>();
                    PlayerControl.Instance.playerAnimCtrl.PlayHunkerAnim();

                    SkillManager.Instance.canUseSkill = false;
                    // LTUIInterface may be absent, so the skill button is hidden only when it
                    // exists.
                    if (LTUIInterface.instance != null)
                        LTUIInterface.instance.HideSkillBtn();
                    break;
                case PlayerAction.ChangeHorizen:
                    PlayerControl.Instance.playerInput.ReserveHorizon();
                    break;
                case PlayerAction.CreateGameObject:
                    if (prefab != null && objTrans != null)
                    {
                        GameObject go = (GameObject)Instantiate(prefab, objTrans.position, objTrans.rotation);
                        // Renaming drops the "(Clone)" suffix Unity adds, so the copy carries the
                        // prefab's name.
                        go.name = prefab.name;
                    }
                    break;
                case PlayerAction.RollTillStop:
                    PlayerControl.Instance.playerInput.SetVerticleMove(false);
                    // RollLoop is sent with 1 here and with 0 in StopRoll, and vertical move is
                    // disabled here and re-enabled there to match.
                    GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.RollLoop, 1, 0f));
                    break;
                case PlayerAction.StopRoll:
                    PlayerControl.Instance.playerInput.SetVerticleMove(true);
                    PlayerControl.Instance.playerAnimCtrl.Reset();
                    GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.RollLoop, 0, 0f));
                    break;
                case PlayerAction.DecreaseNPCDistance:
                    GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new DecreaseNPCDistanceEvent(5f));
                    break;
                case PlayerAction.ChangeSkyboxMat:
                    break;
            }

        }
    }

}
