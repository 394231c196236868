/*
 * Bobs a bomb on a wave curve around its start height and, when any collider enters its trigger,
 * spawns an explosion above it and removes itself.
 */
using UnityEngine;

public class BossBomb : MonoBehaviour
{

    Transform Self;

    public AnimationCurve WaterClip;

    bool HasHit;

    int l;

    Vector3 TempPos;

    public GameObject explosion;

    // Use this for initialization
    void Start()
    {
        Self = transform;
        TempPos = Self.position;

    }

    Keyframe[] ks;

    // Update is called once per frame
    void Update()
    {
        // Adding world x plus z to time gives each bomb a position-based phase.
        Self.localPosition = new Vector3(Self.localPosition.x, WaterClip.Evaluate( Time.time +(Self.position.z +Self.position.x)) * 0.3f + TempPos.y, Self.localPosition.z);
    }

    [ContextMenu("GetCurve")]
    void GetCurve()
    {
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(i * Mathf.PI * 0.5f) * 0.5f);
        }
        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        // Keys at times 0 to 1 in steps of 0.25 hold 0, 0.5, about 0, -0.5, about 0; this drops
        // the time-0.5 key.
        WaterClip.RemoveKey(2);
    }

    void OnTriggerEnter(Collider Player)
    {
        Instantiate(explosion, Self.position + Vector3.up * 1f, Quaternion.identity);
        Destroy(gameObject);
    }
}
