/*
 * Sets the skybox material's main texture from the current scene ID on every GUI pass.
 */
using UnityEngine;
/// <summary>
/// 代码版切换skybox引用
/// </summary>

public class SkyBoxSet : MonoBehaviour 
{

    public Material mat;
    public Texture2D[] skyBoxs=new Texture2D[4];

    public GroundManager groundsManager;

    void OnGUI()
    {
      
        // SceneID is 1-based, so scene 1 uses skyBoxs[0]; with the default four textures, only IDs
        // 1 to 4 index the array.
        mat.mainTexture = skyBoxs[groundsManager.SceneID-1];
       
    }
}
