using UnityEngine;

/// <summary>
/// 路面工具: whether a point lies on a stretch of road. A stretch runs from one node to the next;
/// its edge at a node crosses the road along the node's right (a Transform), or square to the road
/// (a position), or along the bend between two stretches (a middle position). Widths are half
/// widths, measured on the ground plane (XZ).
/// </summary>
public static class GroundUtil
{
    public static bool IsPointInQuad(Vector3 pos, Transform a, Transform b, float width)
    {
        return IsPointInQuad(pos, a, b, width, width);
    }

    public static bool IsPointInQuad(Vector3 pos, Transform a, Transform b, float halfWidthA, float halfWidthB)
    {
        return InQuad(pos, a.position, Flat(a.right), b.position, Flat(b.right), halfWidthA, halfWidthB);
    }

    public static bool IsPointInQuad(Vector3 pos, Vector3 a, Transform b, float width)
    {
        return IsPointInQuad(pos, a, b, width, width);
    }

    public static bool IsPointInQuad(Vector3 pos, Vector3 a, Transform b, float halfWidthA, float halfWidthB)
    {
        return InQuad(pos, a, Across(b.position - a), b.position, Flat(b.right), halfWidthA, halfWidthB);
    }

    public static bool IsPointInQuad(Vector3 pos, Vector3 a, Vector3 b, Vector3 c, float width)
    {
        return IsPointInQuad(pos, a, b, c, width, width);
    }

    /// <summary>
    /// The stretch a→b whose far edge follows the bend b (between a→b and b→c).
    /// </summary>
    public static bool IsPointInQuad(Vector3 pos, Vector3 a, Vector3 b, Vector3 c, float halfWidthA, float halfWidthB)
    {
        Vector3 bend = Flat(b - a).normalized + Flat(c - b).normalized;
        if (bend.sqrMagnitude < 0.0001f)
            bend = b - a;
        return InQuad(pos, a, Across(b - a), b, Across(bend), halfWidthA, halfWidthB);
    }

    public static void DrawQuad(Vector3 center, Quaternion rotation, float size, Color color)
    {
        Vector3 right = rotation * Vector3.right * size * 0.5f;
        Vector3 forward = rotation * Vector3.forward * size * 0.5f;
        Debug.DrawLine(center - right - forward, center + right - forward, color);
        Debug.DrawLine(center + right - forward, center + right + forward, color);
        Debug.DrawLine(center + right + forward, center - right + forward, color);
        Debug.DrawLine(center - right + forward, center - right - forward, color);
    }

    public static void DrawQuad(Transform a, Transform b, float width, Color color)
    {
        Vector3 ra = Flat(a.right) * width, rb = Flat(b.right) * width;
        Debug.DrawLine(a.position - ra, a.position + ra, color);
        Debug.DrawLine(a.position + ra, b.position + rb, color);
        Debug.DrawLine(b.position + rb, b.position - rb, color);
        Debug.DrawLine(b.position - rb, a.position - ra, color);
    }

    static Vector3 Flat(Vector3 v)
    {
        v.y = 0;
        return v.normalized;
    }

    // the ground-plane direction square to the road's direction, to its right
    static Vector3 Across(Vector3 direction)
    {
        Vector3 d = Flat(direction);
        return new Vector3(d.z, 0, -d.x);
    }

    // the convex quad a-right, b-right, b+right, a+right on the ground plane
    static bool InQuad(Vector3 pos, Vector3 a, Vector3 rightA, Vector3 b, Vector3 rightB, float halfWidthA, float halfWidthB)
    {
        Vector3[] corners =
        {
            a - rightA * halfWidthA, b - rightB * halfWidthB, b + rightB * halfWidthB, a + rightA * halfWidthA,
        };
        float sign = 0;
        for (int i = 0; i < 4; i++)
        {
            Vector3 p = corners[i], q = corners[(i + 1) % 4];
            float cross = (q.x - p.x) * (pos.z - p.z) - (q.z - p.z) * (pos.x - p.x);
            if (Mathf.Abs(cross) < 0.0001f)
                continue;
            float side = cross > 0 ? 1 : -1;
            if (sign == 0)
                sign = side;
            else if (side != sign)
                return false;
        }
        return true;
    }
}
