/*
 * Spawns random coin prefabs at createPos every createSnapTime seconds and destroys itself once
 * lifeTime is reached. Init also places magnets taken from the spawn pool at each magnetPos. Coins
 * and magnets are parented to the next ground segment, so they outlive this object.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CoinWaterFall : MonoBehaviour
{
    public GameObject[] coinPrefabs;
    public Transform createPos;
    public float lifeTime = 6f;
    public float createSnapTime = 1f;
    public float coinWidth = 1f;
    public float fallSpeed = 1f;
    public float targetY = 0f;
    public Transform[] magnetPos;
    public GameObject magnetPrefab;
    private Transform followTr;
    private float createTimer = 0f;
    private float lastTime = 0f;

    public void Init()
    {
        createTimer = 0f;
        lastTime = 0f;
        CreateManagent();
    }
    void OnEnable()
    {
    }

    void Update()
    {
        // While the timer is exactly zero, lastTime is pinned to zero. Example with createSnapTime
        // 1 and lifeTime 6: the first coin spawns once the timer exceeds 1, and each later coin
        // more than 1 second after the previous one. Destruction is requested on the first frame
        // the timer reaches 6.
        if(createTimer == 0f)
        {
            lastTime = createTimer;
        }
        else if(createTimer >= lifeTime)
        {
            Destroy(gameObject);
        }

        if(createTimer > lastTime + createSnapTime)
        {
            lastTime = createTimer;
            CreateCoinPrefab();
        }
        
        createTimer += Time.deltaTime;
    }

    void CreateCoinPrefab()
    {
        // Random.Range with int bounds excludes the upper bound, so every prefab index can be
        // picked; coinPrefabs must not be empty.
        GameObject go = Instantiate(coinPrefabs[UnityEngine.Random.Range(0,coinPrefabs.Length)],createPos.position,createPos.rotation) as GameObject;
        go.transform.parent = GroundManager.Instance.curGround.nextGround.transform;
    }

    void CreateManagent()
    {
        Debug.Log("CreateManagent");
        foreach(Transform magnetPosItem in magnetPos)
        {
            GameObject go = SpawnManager.Instance.GetSpawnObjectByPrefab(magnetPrefab);
            go.SetActive(true);
            go.transform.position = magnetPosItem.position;
            go.transform.rotation = magnetPosItem.rotation;
            go.transform.parent = GroundManager.Instance.curGround.nextGround.transform;

        }
    }
}
