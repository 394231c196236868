/*
 * Draws a debug overlay on each GUI pass: the current ground's obstacle name joined with the
 * ground's speed, and the run distance below it.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour {
	void OnGUI() {
		if (GroundManager.Instance.curGround != null) {
			Obstacles obstacle = GroundManager.Instance.curGround.GetComponent<Obstacles>();
			if (obstacle != null) {
				GUI.skin.label.fontSize = 32;
				string name = obstacle.GetObstacleName();
				name += "_" + GroundManager.Instance.curGround.Speed;
				GUI.Label(new Rect(0, 0, 800, 100), name);
			}
		}
		GUI.Label(new Rect(0, 50, 900, 100), DynamicData.RunDistance.ToString());

	}
}
