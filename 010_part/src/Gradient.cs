/*
 * Recolors a UI graphic's vertices with a vertical gradient. Each vertex gets a color between
 * bottomColor and topColor according to its height within the mesh's vertical extent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// UI顶点颜色纵向渐变
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    /// <summary>
    /// 顶部颜色
    /// </summary>
    public Color32 topColor = Color.white;

    /// <summary>
    /// 底部颜色
    /// </summary>
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
            return;

        List<UIVertex> vertices = new List<UIVertex>();
        // The stream copy is used only to find the vertical range; colors are written back through
        // the helper's indexed vertices.
        helper.GetUIVertexStream(vertices);

        //找出最低和最高的顶点
        float bottomY = vertices[0].position.y;
        float topY = vertices[0].position.y;
        for (int i = 1; i < vertices.Count; i++)
        {
            float y = vertices[i].position.y;
            // Both bounds start at the first vertex, so the else-if still records each new
            // minimum.
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float height = topY - bottomY;
        UIVertex vertex = new UIVertex();
        // This loops over indexed vertices, which for quads are fewer than the triangle stream
        // above, since the stream repeats shared corners.
        for (int i = 0; i < helper.currentVertCount; i++)
        {
            helper.PopulateUIVertex(ref vertex, i);
            // A vertex at bottomY gets bottomColor and one at topY gets topColor; a midway vertex
            // of white over black comes out near 127 grey.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / height);
            helper.SetUIVertex(vertex, i);
        }
    }
}
