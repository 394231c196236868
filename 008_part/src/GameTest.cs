/*
 * Keyboard test hooks for the level ending: V pauses the game, spawns the CG prefab and runs the
 * victory sequence when playback calls back, while B runs the failure sequence at once. Both
 * sequences mark the level complete, halve the player's speed after one second, then pause and
 * dispatch the result animation two seconds later.
 */
using System.Collections;
using UnityEngine;

public class GameTest : MonoBehaviour
{
    public GameObject CGEndPrefab;
    /// <summary>
    /// Kept so the finish coroutine can destroy the spawned CG.
    /// </summary>
    LevelCGCtrl cgCtrl;

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            Master.GameState = GameState.Pause;
            cgCtrl = Instantiate(CGEndPrefab).GetComponent<LevelCGCtrl>();
            cgCtrl.Play(OnVictoryCGEnd);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Started by name, so this string must match the coroutine's method name.
            StartCoroutine("ShowGameFailedDelay");
        }
    }

    private void OnVictoryCGEnd()
    {
        StartCoroutine("ShowGameFinishDelay");
    }

    private IEnumerator ShowGameFinishDelay()
    {

        Destroy(cgCtrl.gameObject);
        Master.GameState = GameState.Running;
        PlayerControl.Instance.character.isInvicinble = true;
        Master.GameState = GameState.LevelComplete;
        yield return new WaitForSeconds(1f);

        PlayerControl.Instance.characterState.speed *= 0.5f;

        CameraFollow.Instance.OnMissionComplete();
        yield return new WaitForSeconds(2f);
        Master.GameState = GameState.Pause;
        // The integer overload of Random.Range excludes its upper bound, so the animation variant
        // is 1 or 2.
        GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, Random.Range(1, 3), 0f));
    }

    private IEnumerator ShowGameFailedDelay()
    {
        PlayerControl.Instance.character.isInvicinble = true;
        Master.GameState = GameState.LevelComplete;
        yield return new WaitForSeconds(1f);

        PlayerControl.Instance.characterState.speed *= 0.5f;

        CameraFollow.Instance.OnMissionComplete();
        yield return new WaitForSeconds(2f);
        Master.GameState = GameState.Pause;
        GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, Random.Range(1, 3), 0f));
    }
}
