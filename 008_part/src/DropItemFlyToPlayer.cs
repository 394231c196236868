using UnityEngine;

/// <summary>
/// 掉落物飞向玩家: one item a monster dropped (DropItems). After its delay it bounces out bounceDis
/// from where it fell, then flies to the player; on reaching the player it is taken (a coin to the
/// round's coins, G_DataType.Coin; any other item, or a special one, to the player's items) and goes
/// back to the pool.
/// </summary>
public class DropItemFlyToPlayer : MonoBehaviour
{
    public float bounceSpeed = 8f;
    public float flySpeed = 30f;

    private float delay;
    private Vector3 bounceTarget;
    private bool isSpecial;
    private int itemId;
    private bool isFlying;
    private bool isGot;

    public void Init(float delayTime, float bounceDis, bool special, int id)
    {
        delay = delayTime;
        isSpecial = special;
        itemId = id;
        isFlying = false;
        isGot = false;
        bounceTarget = transform.position + Quaternion.Euler(0, Random.Range(0, 360f), 0) * Vector3.forward * bounceDis;
    }

    void Update()
    {
        if (isGot || !Master.IsGameRun)
            return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!isFlying)
        {
            transform.position = Vector3.MoveTowards(transform.position, bounceTarget, bounceSpeed * Time.deltaTime);
            isFlying = transform.position == bounceTarget;
            return;
        }
        Vector3 target = PlayerControl.Instance.trans.position;
        transform.position = Vector3.MoveTowards(transform.position, target, flySpeed * Time.deltaTime);
        if ((target - transform.position).sqrMagnitude < 0.25f)
            OnGot();
    }

    void OnGot()
    {
        isGot = true;
        if (!isSpecial && itemId == (int)ItemID.COIN)
            GameDataManager.addVal(G_DataType.Coin, 1);
        else
            ItemManager.instance.AddItem(itemId, 1);
        SpawnManager.Instance.PutbackSpawnObject(gameObject);
    }
}
