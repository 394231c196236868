using UnityEngine;

/// <summary>
/// 金币: one pickup of a coin line. The player takes it on touch; while the player's magnet is on,
/// a coin within the character's magnetDis flies to the player first. Taking it adds value coins
/// (G_DataType.Coin) and hides it (a dropped coin, under no group, goes back to the pool); Init
/// shows it again when it is reused. A monster's dropped coin first runs its CoinShapeEffect.
/// </summary>
public class PickupSpawn : MonoBehaviour
{
    //SpawnManager.pickups 中的序号（从1开始）
    public int spawnID = 1;
    public int value = 1;
    public float flySpeed = 30f;

    private bool isGot = false;
    private bool isFlying = false;
    private CoinShapeEffect shapeEffect;

    public void Init()
    {
        isGot = false;
        isFlying = false;
        if (shapeEffect != null)
            shapeEffect.Reset();
        gameObject.SetActive(true);
    }

    public void ShowCoinShapeEffect(EnemyLostItemGroup.MoveType moveType, float delay, float speed, float totalTime, Vector3 position, Quaternion rotation, Vector3 localPos)
    {
        if (shapeEffect == null)
            shapeEffect = new CoinShapeEffect(transform, this);
        shapeEffect.ShowCoinShapeEffect(moveType, delay, speed, totalTime, position, rotation, localPos);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            OnContackPlayer();
    }

    void Update()
    {
        if (isGot || !Master.IsGameRun)
            return;
        if (shapeEffect != null && shapeEffect.ShowEffect())
        {
            shapeEffect.Logic();
            return;
        }
        PlayerControl player = PlayerControl.Instance;
        if (player == null || player.trans == null || player.character == null)
            return;
        Vector3 toPlayer = player.trans.position - transform.position;
        if (!isFlying && player.character.isMagnet && toPlayer.sqrMagnitude < player.character.magnetDis * player.character.magnetDis)
            isFlying = true;
        if (isFlying)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.trans.position, flySpeed * Time.deltaTime);
            if ((player.trans.position - transform.position).sqrMagnitude < 0.25f)
                OnContackPlayer();
        }
    }

    public void OnContackPlayer()
    {
        if (isGot)
            return;
        isGot = true;
        isFlying = false;
        if (shapeEffect != null)
            shapeEffect.Reset();
        GameDataManager.addVal(G_DataType.Coin, value);
        if (transform.parent == null && SpawnManager.Instance != null)
            SpawnManager.Instance.PutbackSpawnObject(gameObject);
        else
            gameObject.SetActive(false);
    }
}
