/*
 * Shows a looping Spine preview of the pet that PetModelManager is currently loading. Show opens
 * the panel, copies curLoadId into the instance set in Awake, and then rebuilds the model under
 * petPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetDowlandUI : MonoBehaviour {

    public Slider slider = null;
    public Transform petPos;
    private int petId;
	
	public static PetDowlandUI instance;

    private WWW petAssetWWW;

	private void Awake()
	{
		instance = this;
	}
	
	public static void Show()
	{
		UIManager.instance.ShowPanel(PanelNames.PetDowlandPanel, 0);
        instance.petId = PetModelManager.SharedPetModelManager().curLoadId;
        instance.CreateSpine();
	}

	
	/// <summary>
	/// Clears petPos first so that repeated Show calls leave only one model, then parents the
	/// fetched pet there with an identity local transform. Pet id 33 loops "daiji2" and every other
	/// id loops "daiji", both on track 0.
	/// </summary>
	private GameObject CreateSpine(){
		UI_TransformExtension.DeleteAllChild(petPos);
		
		GameObject obj = PetModelManager.SharedPetModelManager().getPetSpine(petId);
		obj.transform.parent = petPos;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		SkeletonAnimation animation = obj.GetComponent<SkeletonAnimation>();
        if (petId == 33)
        {
		    animation.state.SetAnimation(0, "daiji2", true);
        }
        else
        {
            animation.state.SetAnimation(0, "daiji", true);
        }
		
		return obj;
	}

	void Update ()
	{

	}
}
