/*
 * Pushes parameters for a curved-world shader into a set of shared materials. On enable, each
 * material gets the curve shader or an unlit texture shader, depending on showFog. Each frame,
 * Update sends the offset and distance, plus the fog range when fog is on. A positive range makes
 * the x offset swing back and forth over time.
 */
using UnityEngine;

public class CurveViewManager : MonoBehaviour
{
    public Material[] materials;

    public Vector3 offset;
    public float distance,fogFar=100,fogNear=20;
    public float damp;
    public float range;
    Vector3 curOffset;
    float timer;
    public bool showFog;
    void OnEnable()
    {
        if (showFog)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].shader = Shader.Find("Custom/Curve");
                materials[i].SetVector("_QOffset", curOffset);
                materials[i].SetFloat("_Dist", distance);
            }
        }
        else
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].shader = Shader.Find("Unlit/Texture");
            }
        }
    }
    public void Update()
    {
        // Skipped when there is no sway and no base offset, so the materials keep their last
        // values. The shader receives the previous frame's curOffset, which is updated only after
        // the values are set.
        if (range > 0 || offset.sqrMagnitude > 0)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].SetVector("_QOffset", curOffset);
                materials[i].SetFloat("_Dist", distance);
            }
            timer += Time.deltaTime * damp;
            // damp sets how fast the swing moves; with range 2, x moves between offset.x-2 and
            // offset.x+2.
            curOffset = offset + new Vector3(Mathf.Sin(timer) * range, 0, 0);
        }
        if (showFog)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].SetFloat("_FogFar", fogFar);
                materials[i].SetFloat("_FogNear", fogNear);
            }
        }
    }
    /// <summary>
    /// Zeroes the shader offset from the context menu; while Update is running with a nonzero
    /// offset or range, the next frame overwrites it.
    /// </summary>
    [ContextMenu("Reset")]
    public void Reset()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].SetVector("_QOffset", Vector3.zero);
        }
    }
}
