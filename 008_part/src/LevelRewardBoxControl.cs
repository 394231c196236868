/*
 * Controls a reward box that tweens to a local target and then waits for a click, with a countdown
 * taken from an animation's length. A press that raycasts onto the box on the Item layer plays the
 * open animation and then shows a panel. When the countdown runs out, the box sends the level
 * manager to the success result instead. The box pauses the countdown animation while the game is
 * not running. Init must supply the manager, because StartToWait reads its levelID when the tween
 * ends.
 */
using UnityEngine;
using DG.Tweening;

public class LevelRewardBoxControl : MonoBehaviour
{
    public enum State
    {
        移动,
        等待点击,
        打开中,
        结束,
        新手引导,
    }

    Vector3 targetPos = new Vector3(0, 0, 7);
    public float MoveTime = 5;
    public Animation selfanim;
    public AnimationClip openAni;
    public Animation timeLeftAnim;
    float leftTime = 10;
    public Ease ease = Ease.OutQuint;
    State state = State.移动;
    [HideInInspector]
    public LevelModelManager levelModelMgr;
    void Awake()
    {
        itemLayer = 1 << LayerMask.NameToLayer("Item");
        state = State.移动;
    }

    public void Init(LevelModelManager levelModelManager)
    {
        levelModelMgr = levelModelManager;
        state = State.移动;
        DOTween.Init();
        // When the move tween completes, StartToWait switches the box into its waiting state.
        TweenSettingsExtensions.OnComplete(transform.DOLocalMove(targetPos, MoveTime).SetEase(ease),StartToWait);
    }
    
    void StartToWait()
    {
        // Level 1 switches to the tutorial state, which Update ignores, so no countdown or click
        // is handled here.
        if (levelModelMgr.levelID == 1)
        {
            state = State.新手引导;
        }
        else
        {
            state = State.等待点击;
            timeLeftAnim.Play();
            // The countdown equals the clip length, so time runs out as the animation ends.
            leftTime = timeLeftAnim.clip.length;
        }
    }

    void DoUnClick()
    {
        levelModelMgr.GotoSucessResult();
    }
    int itemLayer;
    string curAnimClipName;
	// Update is called once per frame
	void Update () {
        if (state == State.新手引导) return;
        // Empty when no clip is playing; the clip is indexed only while the animation reports it
        // is playing.
        curAnimClipName = GetCurrentPlayingAnimationClip(timeLeftAnim);
        if (Master.GameState != GameState.Running)
        {
            if (timeLeftAnim.isPlaying)
            {
                // Pauses with speed 0 while the game is not running and restores speed 1 when it
                // runs again; the thresholds keep it from rewriting the speed every frame.
                // leftTime does not go down during the pause because of the early return.
                if (timeLeftAnim[curAnimClipName].speed>0.98f)
                {
                    timeLeftAnim[curAnimClipName].speed = 0;
                }
            }
            return;
        }
        else
        {
            if (timeLeftAnim.isPlaying)
            {
                if (timeLeftAnim[curAnimClipName].speed < 0.01f)
                {
                    timeLeftAnim[curAnimClipName].speed = 1;
                }
            }
        }
        switch (state)
        {
            case State.移动:
                break;
            case State.等待点击:
                if (leftTime <= 0)
                {
                    state = State.结束;
                    DoUnClick();
                    Destroy(gameObject);
                }
                else
                {
                    leftTime -= Time.deltaTime;
                    // Checks whether the button is held, not just pressed, so holding the pointer
                    // over the box also counts.
                    if (Input.GetMouseButton(0))
                    {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        // Only the Item layer is hit within 200 units, and only a hit on this
                        // box's own transform counts.
                        if (Physics.Raycast(ray, out hitInfo, 200, itemLayer))
                        {
                            if (hitInfo.transform == transform)
                            {
                                // Without an open animation, the panel is shown and the box
                                // destroyed at once.
                                if (selfanim != null && openAni != null)
                                {
                                    selfanim.Play(openAni.name);
                                    state = State.打开中;
                                }
                                else
                                {
                                    state = State.结束;
                                    LTUIInterface.instance.ShowFragGifPanel();
                                    Destroy(gameObject);
                                }
                            }
                        }
                    }
                }
                break;
            case State.打开中:
                // Finishes once 95% of the open clip has played.
                if (selfanim[openAni.name].normalizedTime > 0.95f)
                {
                    state = State.结束;
                    LTUIInterface.instance.ShowFragGifPanel();
                    Destroy(gameObject);
                }
                break;
            case State.结束:
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Returns the name of the first state that is playing, or an empty string when none is playing
    /// or the animation is null.
    /// </summary>
    public string GetCurrentPlayingAnimationClip(Animation animation)
    {
        if (animation == null)
        {
            return string.Empty;
        }

        foreach (AnimationState state in animation)
        {
            if (animation.IsPlaying(state.name))
            {
                return state.name;
            }
        }

        return string.Empty;
    }

   

    RaycastHit hitInfo;
    Ray ray;
}
