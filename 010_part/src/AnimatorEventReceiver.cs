using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Animator事件接收器
/// </summary>
public class AnimatorEventReceiver : MonoBehaviour {

	/// <summary>
	/// Callback 函数,目前不支持带参数的回调
	/// </summary>
	[Header("Ani Event Call Back Function")]
	public UnityEvent aniEvent;

	/// <summary>
	/// Ani事件
	/// </summary>
	public void OnAniEvent(){
		// An unassigned serialized UnityEvent is normally created by the serializer, so the null
		// check only matters for instances built in code.
		if (aniEvent != null) {
			aniEvent.Invoke ();
		}
	}

}
