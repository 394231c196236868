/*
 * Scrolls the main texture horizontally by UVSpeed units per second, accumulating the offset in
 * vec.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIUVAni : MonoBehaviour
{
    public float UVSpeed = 1.0f;

    private Material mt;
    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so other objects
        // sharing the material are not scrolled.
        mt = gameObject.GetComponent<Renderer>().material;
    }

    private Vector2 vec = new Vector2(0, 0);
    void Update()
    {
        vec += new Vector2(Time.deltaTime * 1.0f * UVSpeed, 0);
        mt.SetTextureOffset("_MainTex", vec);
    }
}
