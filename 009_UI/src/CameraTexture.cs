/*
 * Assigns render texture t to this object's renderer material when enabled and releases t every
 * LateUpdate. The renderer property caches the GetComponent lookup after its first use.
 */
using UnityEngine;

/// <summary>
/// 目前只作用于UI界面
/// </summary>
public class CameraTexture : MonoBehaviour
{

    public RenderTexture t;

    public Camera targetCamera;


    private Renderer _render;


    void LateUpdate()
    {

        t.Release();

    }

    void OnEnable()
    {
        renderer.material.mainTexture = t;
      
    }

    private Renderer renderer
    {
        get
        {
            if(_render ==null)
            {
                _render = GetComponent<Renderer>();
            }


            return _render;

        }

    }

    void OnGUI()
    {

    }
}
