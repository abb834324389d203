/*
 * At start, replaces the mesh's UVs with a planar projection over its bounds and gives the result
 * to the skinned renderer.
 */
using UnityEngine;

public class ObjectLinearMeshUVs : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		MeshFilter filter = GetComponent<MeshFilter>();
		Mesh mesh = filter.mesh;
		
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = new Vector2[vertices.Length];
		
		Bounds meshBounds = mesh.bounds;
		for (int i=0;i<vertices.Length;i++)
		{
			float FalloffOffset = 0.03f;
			// u runs from 1 at the lowest y to 0 at the highest; v runs from 1.03 at the smallest
			// z to 0.03 at the largest.
			uvs[i] = new Vector2(1.0f - (((vertices[i].y - meshBounds.min.y) / meshBounds.size.y)),
									(1.0f + FalloffOffset) - (vertices[i].z - meshBounds.min.z) / meshBounds.size.z);
		}
		
		mesh.uv = uvs;
		filter.mesh = mesh;
		
		SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
		smr.sharedMesh = mesh;
	}
	
	// Update is called once per frame
	void Update () {
	}	
}
