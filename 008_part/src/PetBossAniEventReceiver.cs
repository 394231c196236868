/*
 * Animation event receiver for the pet boss that shakes the camera and plays the obstacle landing
 * sound.
 */
using UnityEngine;

public class PetBossAniEventReceiver : MonoBehaviour {

    //魔王杰顿震屏效果！
    public float shakeTime ;
    public float shakeIntensity ;

    public void ShakeCamera()
    {
        CameraFollow.Instance.ShakeCamera(shakeTime,shakeIntensity);
        // The sound is skipped when no MusicManager instance exists, but the shake still happens.
        if (MusicManager.instance != null)
        {
            MusicManager.PlayOneShotGame(
                    "Boss杰顿技能障碍方块落地音", false);
        }
    }
}
