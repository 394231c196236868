/*
 * Merges the child meshes of a building into one mesh on the root's own MeshFilter while keeping
 * their lightmap placement. Awake runs the merge when combinePrefab is set. CombineWithLightMap
 * first copies a child's material to the root through GetChildMaterial. It then moves each child's
 * vertices into the root's local space, remaps each child's second UV set by its renderer's
 * lightmapScaleOffset, and shifts triangle indices. Last, it destroys the child's renderer and
 * filter. ResetChildMaterial works the other way: it gives every child a new MeshFilter and
 * MeshRenderer copied from a prefab found by the first child's name.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CombineBuildMaterial : MonoBehaviour {
	/// <summary>
	/// When false, nothing merges on Awake and CombineWithLightMap has to be called explicitly.
	/// </summary>
	public bool combinePrefab = false;

	void Awake ()
	{
		if(combinePrefab)
		{
			CombineWithLightMap();
		}
	}

	public void CombineWithLightMap ()
	{
        GetChildMaterial();

        // The root's own required MeshFilter is included, so filters.Length counts it too,
        // although the loop skips it.
        MeshFilter[] filters = transform.GetComponentsInChildren<MeshFilter> ();
		
		/**
		* the below code combines the child meshes with their lightmap data
		*/
		Mesh finalMesh;
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		Vector3[] vertices = null;
		Vector2[] uvs = null;
		Vector2[] uv2 = null;
        Vector4[] tangents = null;
		
		int[]  triangles = null;
		
		//lightmapping data
		int curVertex = 0;
		int vertexOffset = 0;
		int lightMapIndex = -1;
		GameObject curObject = null;
		Matrix4x4 transformMatrix = Matrix4x4.identity;
		
		Vector2[] mapUV = null;
		Vector2[] mapUV2 = null;
		Vector3[] mapV = null;

        Vector4[] tans = null;

        int[] combTriangles = null;
        //lightmapping data
		
		Vector3 meV = Vector3.zero;
		
		int mapCurV = 0;
		int newVertexCount = 0;
		int index =0;
		
		for(index = 0; index < filters.Length; index++)
		{
			if(filters[index].gameObject != this.gameObject )
			{
				var filter = filters[index];
				
				finalMesh = filter.sharedMesh;
				if(vertices == null)
				{
					// Sized from the first child's counts times filters.Length, so every child
					// must have no more vertices or triangles than the first. For example, 24
					// vertices and 4 filters give 96 slots, of which three children fill 72.
					vertices = new Vector3[finalMesh.vertices.Length*filters.Length];
					uvs = new Vector2[finalMesh.vertices.Length*filters.Length];
					uv2 = new Vector2[finalMesh.vertices.Length*filters.Length];
					triangles = new int[finalMesh.triangles.Length*filters.Length];

                    tangents = new Vector4[finalMesh.vertices.Length * filters.Length];
				}
				
				curObject = filter.gameObject;
				
				//combile the matrix4x4
				transformMatrix = myTransform  *  curObject.transform.localToWorldMatrix;
				
				//计算新的lightmapScaleOffset==========================
				if(curObject.GetComponent<Renderer>().lightmapIndex != -1)
				{
					lightMapIndex = curObject.GetComponent<Renderer>().lightmapIndex;
				}
				
				//uvs
				Vector4 vtScaleOffset = curObject.GetComponent<Renderer>().lightmapScaleOffset;
				Vector2 vtLightMapScale = new Vector2( vtScaleOffset.x,vtScaleOffset.y);
				Vector2 vtLightMapOffset  = new Vector2( vtScaleOffset.z,vtScaleOffset.w);
				
				mapV  = finalMesh.vertices;
				mapUV = finalMesh.uv;
				mapUV2 = finalMesh.uv2;
                combTriangles = finalMesh.triangles;

                tans = finalMesh.tangents;
				
				newVertexCount = finalMesh.vertices.Length ;
				
				Vector2 tmpVect2 = new Vector2();
				
				for(int i = 0 ; i < newVertexCount; i ++)
				{
					meV = transformMatrix.MultiplyPoint3x4(mapV[i]);
					
					vertices[curVertex] = meV;
					// A mesh may have no uv, tangent or uv2 data, which gives a shorter array. The
					// slots it lacks stay zero.
					if(mapUV.Length > i)
						uvs[curVertex] =  mapUV[i];
                    if (tans.Length > i)
                        tangents[curVertex] = tans[i];
					if(mapUV2.Length > i)
					{
						// uv2 becomes scale * uv2 + offset. For example, scale (0.5,0.25), offset
						// (0.1,0.2) and uv2 (0.4,0.8) give (0.3,0.4).
						tmpVect2.x = vtLightMapScale.x* mapUV2[i].x;
						tmpVect2.y = vtLightMapScale.y* mapUV2[i].y;
						
						uv2[curVertex] = vtLightMapOffset+tmpVect2;
					}
					
					curVertex ++;
				}
				
				// From here on, newVertexCount holds the triangle index count, not the vertex
				// count.
				newVertexCount = 0;
				if(combTriangles != null)
				{
					newVertexCount = combTriangles.Length;
				}
				
				// A negative scale product means the child is mirrored. Reading the indices
				// backward flips the winding so the faces stay front-facing. Only the child's own
				// localScale is checked.
				if(curObject.transform.localScale.x*curObject.transform.localScale.y*curObject.transform.localScale.z < 0)
				{	
					for(int i = newVertexCount- 1; i >=0; i--)
					{
						triangles[mapCurV] = combTriangles[i] + vertexOffset;
						mapCurV++;
					}
				}
				else
				{
					for(int i = 0; i < newVertexCount; i++)
					{
						triangles[mapCurV] = combTriangles[i] + vertexOffset;
						mapCurV++;
					}
				}
				
				// The next child's indices must point past this child's vertices. curVertex has
				// advanced by the same amount.
				vertexOffset += mapV.Length;
				
				// The filters array was captured before the loop, so destroying components here
				// does not change the iteration.
				DestroyImmediate(filters[index].GetComponent<Renderer>());
				DestroyImmediate (filters[index]);			
			}	
		}

        // Unity checks triangle indices against the current vertex count, so vertices must be
        // assigned before triangles.
        finalMesh = new Mesh ();
        finalMesh.vertices = vertices;
        finalMesh.triangles = triangles;
        finalMesh.tangents = tangents;
		finalMesh.uv = uvs;
		finalMesh.uv2 = uv2;
  
        // Child normals were never collected, so normals are rebuilt from the merged geometry.
        finalMesh.RecalculateNormals ();
		
		this.GetComponent<MeshFilter>().sharedMesh = finalMesh;

        // Stays -1 if no child had a lightmap.
        GetComponent<MeshRenderer>().lightmapIndex = lightMapIndex;
	}

	//将建筑物上一个子物体的材质赋值给建筑物本身
	public void GetChildMaterial ()
    {
		// The root's own renderer comes first, so index 1 is the first child's renderer.
		MeshRenderer[] mrrender = this.GetComponentsInChildren<MeshRenderer> ();
		MeshRenderer finalrender = this.GetComponent<MeshRenderer> ();
		
		if (mrrender.Length > 1)
        {
	 		finalrender.material = mrrender [1].sharedMaterial;
		}
	}
	
	public void ResetChildMaterial()
	{
        // Throws if there are no children. Every child receives this one prefab's mesh and
        // material.
        GameObject parentPrefab = SpawnManager.Instance.GetBuildPrefab(this.transform.GetChild(0).name);
        for(int i = 0; i < this.transform.childCount; i++)
        {
            Transform itemPack = this.transform.GetChild(i);
            // This re-adds the components that CombineWithLightMap destroyed.
            itemPack.gameObject.AddComponent<MeshFilter>().mesh = parentPrefab.GetComponent<MeshFilter>().sharedMesh;

            MeshRenderer oldMeshRenderer = parentPrefab.GetComponent<MeshRenderer>();
            MeshRenderer mRenderer = itemPack.gameObject.AddComponent<MeshRenderer>();
            mRenderer.sharedMaterial = oldMeshRenderer.sharedMaterial;
            // Every child gets the prefab's own lightmap index and scaleOffset, not its former
            // placement.
            mRenderer.lightmapIndex = oldMeshRenderer.lightmapIndex;
            mRenderer.lightmapScaleOffset = oldMeshRenderer.lightmapScaleOffset;

        }
	}
}
