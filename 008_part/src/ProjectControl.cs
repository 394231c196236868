/*
 * Keeps this object across scene loads and installs the rowing UI interface.
 */
using UnityEngine;

public class ProjectControl : MonoBehaviour 
{	
	void Start () 
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		LTUIInterface.instance.SetUIInterface( new RowingUIGameInterface() );
	}
}
