using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching this component sets nothing up.
/// </summary>
public class LevelModelInit : MonoBehaviour
{
	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    
}
