/*
 * Scales the start size of every ParticleSystem under parTrans, as a multiple of each one's
 * recorded size. The multiple moves from startSize to endSize over duration and back over a second
 * duration, and then the object deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleScaleAni : MonoBehaviour {
    /// <summary>
    /// 奖励大小比例
    /// </summary>
    public float startSize = 1f;
    public float endSize = 1f;
    public float duration;
    public Transform parTrans;

    /// <summary>
    /// Original start size of each system. A size is recorded only the first time its system is
    /// seen, so later enables reuse it instead of the already scaled current value.
    /// </summary>
    private Dictionary<ParticleSystem,float> parOrigin = new Dictionary<ParticleSystem, float>();
    private float timer = 0f;
    private float percent = 0f;

    void OnEnable()
    {
        timer = 0f;
        gameObject.SetActive(true);
        GetOriginPar(parTrans);
    }

    private void GetOriginPar(Transform tran)
    {
        ParticleSystem par = tran.GetComponent<ParticleSystem>();
        if(par != null && !parOrigin.ContainsKey(par))
        {
            parOrigin.Add(par, par.startSize);
        }
        if (tran.childCount != 0)
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                GetOriginPar(tran.GetChild(i));
            }
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        // Example with startSize 1, endSize 2, duration 1 and an original size of 0.5: at 0.5 s
        // the size is 0.5 × 1.5 = 0.75, and at 1 s it is 1.0. On the way back at 1.5 s it is 0.5 ×
        // (2 − 1 × 0.5) = 0.75.
        if(timer <= duration)
        {
            percent = (timer / duration);
            foreach (KeyValuePair<ParticleSystem, float> item in parOrigin)
            {
                item.Key.startSize = item.Value * ((1 - percent) * startSize + percent * endSize);
            }
        }
        else if(timer < 2 * duration)
        {
            percent = (timer - duration) / duration;
            foreach (KeyValuePair<ParticleSystem,float> item in parOrigin)
            {
                item.Key.startSize = item.Value * (endSize - (endSize - startSize) * percent);
            }
        }
        else
        {
            // Deactivating stops Update; the next enable resets timer to 0.
            gameObject.SetActive(false);
        }
    }
}
