/*
 * Swaps the model under rolePos for the given role's model with its weapon, starts its select
 * animation with index roleId minus 100, and sets its layer recursively.
 */
using UnityEngine;

public class CameraRenderPrefab : MonoBehaviour {
	public Transform rolePos;
	public Camera targetCamera;

	public GameObject roleModel;
	public UIAnimatorControl roleAni;

	public void ShowRole (int roleId){
	
		if(roleModel != null){
			Destroy (roleModel);
		}

        roleModel = rolePos.AddChild(RoleManager.instance.GetRoleModelWithWeapon(roleId));
        roleModel.SetRecursivelyLayer(9);
		
		HowinLog.Log ("layer " + 9);
		
		UIAnimatorControl tAnim = roleModel.GetComponent<UIAnimatorControl> ();
		tAnim.EquipWeapon (true);
		tAnim.PlaySelect (roleId - 100);
		// This replaces the earlier layer 9 assignment, so the model ends on layer 5.
		roleModel.SetRecursivelyLayer(5);

	}
	
}
