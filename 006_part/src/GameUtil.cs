/*
 * Sets the layer on a GameObject and then, recursively and depth first, on every object below it.
 */
using UnityEngine;

/// <summary>
/// 游戏工具
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// 设置物体及其所有子物体的层
    /// </summary>
    public static void SetGameObjectLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            // Recursing here is what reaches grandchildren, not only direct children.
            SetGameObjectLayer(child.gameObject, layer);
        }
    }
}
