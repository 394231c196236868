/*
 * Extension helpers for Unity Transform and GameObject that clear children, toggle active state,
 * parent prefab instances at an identity local transform, set a layer over a whole hierarchy, and
 * overwrite single local position axes. The methods share no state and can be called in any order.
 */
using UnityEngine;

public static class UI_TransformExtension
{
    ///<summary>
    ///删除所有子节点。
    ///</summary>
    public static void DeleteAllChild(this Transform t)
    {
        GameObject g;
        // Outside play mode children are destroyed at once, so the loop runs from the last index
        // down and indexing by i reaches every child.
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            g = t.GetChild(i).gameObject;
            // Destroy is deferred and is meant for play mode, so DestroyImmediate is used in the
            // editor instead.
            if (Application.isPlaying)
                UnityEngine.Object.Destroy(g);
            else
                UnityEngine.Object.DestroyImmediate(g);
        }
    }

    //根据参数控制物体是否显示
    public static void UIResetActive(this GameObject g, bool objectActive)
    {
        // Compares activeSelf, the object's own flag, so a child under an inactive parent still
        // counts as active here.
        if (g.activeSelf != objectActive)
            g.SetActive(objectActive);
    }

    ///<summary>
    ///添加具有默认值的子节点。
    ///</summary> 
    public static GameObject AddChild(this Transform t, GameObject prefab, float scale = 1.0f)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;

        #region 常规设置

        // SetParent keeps the world position by default, so the local values are reset afterwards;
        // with scale 0.5 the localScale becomes (0.5, 0.5, 0.5).
        go.transform.SetParent(t);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one * scale;

        #endregion

        return go;
    }

    /// <summary>
    /// Parent and Init the matrix Values
    /// </summary>
    public static void SetParentAndInit(this Transform t, Transform pare)
    {
        // Assigning parent keeps the world transform, which is why the local values are reset
        // next.
        t.parent = pare;
        t.transform.localPosition = Vector3.zero;
        t.transform.localRotation = Quaternion.identity;
        t.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Set Gameobject and the child layer
    /// </summary>
    public static void SetRecursivelyLayer(this GameObject go, int layer)
    {
        go.layer = layer;
        if (go.transform.childCount != 0)
        {
            // Recursion walks every descendant depth-first.
            foreach (Transform item in go.transform)
            {
                SetRecursivelyLayer(item.gameObject, layer);
            }
        }
    }

    public static void setLocalX(this Transform trans, float x)
    {
        // A new Vector3 is built and assigned back, so (1,2,3) with x=5 becomes (5,2,3).
        trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
    }

    public static void setLocalY(this Transform trans, float y)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
    }

    public static void setLocalZ(this Transform trans, float z)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);
    }

    /// <summary>
    /// Same reset as SetParentAndInit, without changing the parent.
    /// </summary>
    public static void ResetTransform(this Transform t) {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

}
