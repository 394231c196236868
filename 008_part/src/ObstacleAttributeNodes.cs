using UnityEngine;

/// <summary>
/// 移动属性的节点: the child points a move attribute works on (spline nodes, the parabola target,
/// the activation trigger box) rebuilt under the obstacle from saved data, reusing a child of the
/// same name.
/// </summary>
public static class ObstacleAttributeNodes
{
    public static Transform Child(Transform parent, string name)
    {
        Transform t = parent.Find(name);
        if (t == null)
        {
            t = new GameObject(name).transform;
            t.parent = parent;
            t.localScale = Vector3.one;
        }
        return t;
    }

    /// <summary>引导点 node0, node1 …</summary>
    public static Transform[] Nodes(Transform parent, string prefix, Vector3[] pos, Quaternion[] rot)
    {
        if (pos == null) return null;
        Transform[] nodes = new Transform[pos.Length];
        for (int i = 0; i < pos.Length; i++)
        {
            nodes[i] = Child(parent, prefix + i);
            nodes[i].localPosition = pos[i];
            nodes[i].localRotation = rot != null && i < rot.Length ? rot[i] : Quaternion.identity;
        }
        return nodes;
    }

    /// <summary>主角碰撞激活用的触发盒</summary>
    public static Transform TriggerTarget(Transform parent, TriggerTargetInfo info)
    {
        if (info == null) return null;
        Transform t = Child(parent, "triggerTarget");
        t.localPosition = info.localPosition;
        t.localRotation = info.localRotation;
        t.localScale = info.localScale;
        BoxCollider box = t.GetComponent<BoxCollider>();
        if (box == null) box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = info.center;
        box.size = info.size;
        return t;
    }
}
