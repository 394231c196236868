/*
 * Makes a pickup that the player collects by pressing on it. While the game runs, each frame with
 * the mouse button held casts a ray against the Item layer. On hitting this object, it adds
 * getItemNum of its item to ItemManager and spawns an effect. It then destroys itself, after the
 * pickup clip's length if one is set.
 */
using UnityEngine;

public class MonsterDropItem : MonoBehaviour
{
    public enum ItemType
    {
        普通物品,
        特别物品
    }

    int itemLayer;

    public ItemType itemType;
    public ItemID itemId;
    public SpecialItemID specialitemId;
    public Animation anim;
    public AnimationClip pickupAni;
    public GameObject pickupEffect;
    public int getItemNum;

    /// <summary>
    /// Normal items report their ItemID and all others their SpecialItemID, both as int.
    /// </summary>
    int getItemId
    {
        get
        {
            if (itemType == ItemType.普通物品)
            {
                return (int)itemId;
            }
            else
            {
                return (int)specialitemId;
            }
        }
    }


    void Awake()
    {
        itemLayer = 1 << LayerMask.NameToLayer("Item");
        isPicked = false;
    }

	// Update is called once per frame
	void Update () {
        if (Master.GameState != GameState.Running) return;
        // Blocks repeat pickups while the destroy waits for the pickup animation to finish.
        if (isPicked) return;
        if (Input.GetMouseButton(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo, 200,itemLayer))
            {
                if (hitInfo.transform == transform)
                {
                    isPicked = true;
                    ItemManager.instance.AddItem(getItemId, getItemNum);
                    if (pickupEffect != null)
                    {
                        // The effect is placed at the pickup's position with no parent, so it
                        // outlives the pickup.
                        GameObject game=GameObject.Instantiate(pickupEffect) as GameObject;
                        game.transform.position = transform.position;
                        
                    }
                    if (pickupAni != null)
                    {
                        anim.Play(pickupAni.name);
                        // The destroy is delayed by the clip length so the pickup animation can
                        // finish playing.
                        Destroy(gameObject, pickupAni.length);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
	}

    RaycastHit hitInfo;
    Ray ray;
    bool isPicked=false;
}
