/*
 * Shows mech preview models in center, left or right containers, and keeps a pool of reusable
 * objects keyed by name. Awake sets the static instance, creates the empty pool and destroys each
 * Bullet found in the scene. ShowMechPreView picks the visible containers and loads a new mech
 * into each of them. GetSpawnObjectByPrefab hands out pooled objects before it creates new ones,
 * and AddObjectToPool takes objects back, deactivated and parented under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MechPreViewController : MonoBehaviour {
	public static MechPreViewController instance;

	public Transform MechContainerCenter;
	public Transform MechContainerLeft;
	public Transform MechContainerRight;
	
	PlayerModelController playerModelCtrl;
	List<GameObject> tmpList;
	public Dictionary<string, List<GameObject>> objectDicPool;


	GameObject obj;
	/// <summary>
	/// Gets the spawn object by prefab.
	/// </summary>
	public GameObject GetSpawnObjectByPrefab( GameObject prefab )
	{
		try{
			// Lists are keyed by object name, which is why new instances take the prefab's name. A
			// missing or empty list falls through to instantiation.
			if(objectDicPool.TryGetValue(prefab.name, out tmpList) )
			{
				if( tmpList.Count > 0 ){
					obj = tmpList[0] as GameObject;
					tmpList.RemoveAt(0);
					// Pooled objects are handed back still inactive and detached from the pool
					// holder.
					obj.transform.parent = null;
					return obj;
				}
			}
			
			obj = Instantiate( prefab, new Vector3( 0 , 1000, 0), Quaternion.identity ) as GameObject;
			obj.name = prefab.name;
			return obj;
		}
		catch(System.Exception ex)
		{
			// Any exception, for example from a null prefab, is logged and the method returns
			// null.
			Debug.Log(ex.Message);
			return null;
		}
	}

	/// <summary>
	/// Adds the object to pool.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void AddObjectToPool( GameObject obj)
	{
		if( this.transform == null ){
			Destroy(obj);
		}else{

			if(obj == null)
			{
				return;
			}
			if( obj.activeSelf)		obj.SetActive(false);
			obj.transform.parent = this.transform;
			
			if( objectDicPool.TryGetValue( obj.name, out tmpList ) )
			{
				// An object that is already in its list is only logged, so returning it twice
				// never adds a duplicate.
				if( tmpList.Contains(obj) )
				{
					Debug.Log( obj+" already exist");
				}else{
					tmpList.Add(obj);
				}
			}else{
				tmpList = new List<GameObject>();
				tmpList.Add(obj);
				objectDicPool.Add( obj.name, tmpList);
			}
		}
	}


	void Awake()
	{
		instance = this;

		objectDicPool = new Dictionary<string, List<GameObject>>();
		Bullet[] bs = GameObject.FindObjectsOfType<Bullet>();
		for (int i =0; i<bs.Length; i++) {
			Destroy(bs[i].gameObject);
		}
	}

	/// <summary>
	/// Shows the mech pre view.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="mechIndex">Mech index.</param>
	public void ShowMechPreView( int type, int mechIndex)
	{
		// Type 1 shows levels 1 and 2 side by side, type 2 shows levels 2 and 3, and type 3 shows
		// level 3 alone in the center. Any other value changes nothing.
		switch (type) 
		{
			case 1:
				MechContainerCenter.gameObject.SetActive(false);
				MechContainerLeft.gameObject.SetActive(true);
				MechContainerRight.gameObject.SetActive(true);
			
				LoadMechModel( mechIndex,  1, MechContainerLeft);
				LoadMechModel( mechIndex,  2, MechContainerRight);
			break;
			case 2:
				MechContainerCenter.gameObject.SetActive(false);
				MechContainerLeft.gameObject.SetActive(true);
				MechContainerRight.gameObject.SetActive(true);
			
				LoadMechModel( mechIndex,  2, MechContainerLeft);
				LoadMechModel( mechIndex,  3, MechContainerRight);
			break;
			case 3:
				MechContainerCenter.gameObject.SetActive(true);
				MechContainerLeft.gameObject.SetActive(false);
				MechContainerRight.gameObject.SetActive(false);
			
				LoadMechModel( mechIndex,  3, MechContainerCenter);
			break;
		}
	}

	/// <summary>
	/// Loads the mech model.
	/// </summary>
	/// <param name="mechIndex">Mech index.</param>
	public void LoadMechModel(int mechIndex, int level, Transform parent)
	{
		// The prefab comes from the Resources path Mechs/Mech plus the index, for example
		// Mechs/Mech2 for index 2, and is placed at the container's origin.
		GameObject go = Instantiate(Resources.Load("Mechs/Mech"+mechIndex, typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		
		playerModelCtrl = go.GetComponent<PlayerModelController> ();
		playerModelCtrl.ShowMechPreView (level);

		BulletEmitter bulletEmitter = go.GetComponentInChildren<BulletEmitter>();
		bulletEmitter.StartMechPreView(mechIndex, level);
	}
}
