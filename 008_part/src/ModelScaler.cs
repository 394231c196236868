/*
 * Lazy singleton that owns one persistent GameObject and adds a ModelScaleUtils component for each
 * scaling request, keyed by model in modelList. ScaleMode first stops any running scale of the
 * same model and then starts a new one. ScaleComplete, called back by the component, destroys the
 * component and removes its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelScaler
{
    private static ModelScaler _instance;

    private GameObject scalerObj = null;
	private Dictionary<GameObject,ModelScaleUtils> modelList = null;
	private ModelScaler()
	{
		scalerObj = new GameObject();
		MonoBehaviour.DontDestroyOnLoad(scalerObj);
		scalerObj.name = "ModelScaler";
		modelList = new Dictionary<GameObject, ModelScaleUtils>();
	}

	public static ModelScaler instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ModelScaler();
			}
			return _instance;
		}
	}
	
	public void ScaleComplete(GameObject model)
	{
		foreach(KeyValuePair<GameObject,ModelScaleUtils> item in modelList)
		{
			if(item.Key==model)
			{
				item.Value.destroyThis();
				// The break leaves the loop before the enumerator advances. Advancing after the
				// dictionary has changed would throw.
				modelList.Remove(item.Key);
				break;
			}
		}
	}

	private void CheckIsNeedBreak(GameObject model)
	{
		foreach(KeyValuePair<GameObject,ModelScaleUtils> item in modelList)
		{
			if(item.Key==model)
			{
				if(item.Value==null)
				{
					continue;
				}
				item.Value.destroyThis();
				modelList.Remove(item.Key);
				break;
			}
		}
	}

	public void ScaleMode(GameObject model, Vector3 size,AnimationCurve animCurve = null)
	{
		CheckIsNeedBreak(model);

		ModelScaleUtils scaler = scalerObj.AddComponent<ModelScaleUtils>();

		if (scaler != null)
		{
			if (animCurve != null) scaler.scaleCurve = animCurve;
			// Dictionary.Add throws on a duplicate key. CheckIsNeedBreak removes an existing entry
			// that has a live component before this line runs.
			modelList.Add(model, scaler);
			scaler.ScaleModel(model, size);
		}
	}
}
