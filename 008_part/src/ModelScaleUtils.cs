/*
 * Eases one object's localScale from its value at ScaleModel toward targetSize along scaleCurve,
 * timed in seconds since that call. On reaching the target, it reports to
 * ModelScaler.ScaleComplete.
 */
using UnityEngine;

public class ModelScaleUtils : MonoBehaviour
{
	private GameObject targetObj = null;
	private Vector3 targetSize = Vector3.one;
	private bool startScale = false;
	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(1, 1) });
	private float startTime = 0;
	private Vector3 originalScaleVec = Vector3.one;

	// Update is called once per frame
	void Update()
	{
		if (!startScale) return;
		
		if (targetObj != null)
		{
			targetObj.transform.localScale = originalScaleVec + scaleCurve.Evaluate(Time.time - startTime) * (targetSize - originalScaleVec);

			if (targetObj.transform.localScale == targetSize)
			{
				startScale = false;
				ModelScaler.instance.ScaleComplete(targetObj);
			}
		}
	}

	public void ScaleModel(GameObject model, Vector3 size)
	{
		targetObj = model;
		targetSize = size;
		originalScaleVec = model.transform.localScale;
		
		startTime = Time.time;
		startScale = true;
	}

	public void destroyThis()
	{
		startScale = false;
		targetObj = null;
		Destroy (this,0.1f);
	}
	
}
