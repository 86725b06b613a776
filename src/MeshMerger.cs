/*
 * Merges several meshes into one skinned mesh on Start: it sizes arrays from all source meshes,
 * copies their vertices, normals, UVs and offset triangle indices, and gives each source transform
 * one bone with full weight. It then hides the source MeshRenderers and adds a SkinnedMeshRenderer
 * to this object, using the first found material unless one was set.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour
{
	public MeshFilter[] meshFilters;  // array of meshes
	public Material material;         // set material or re-use original
	
	void Start()
	{
		// An empty array is filled with every MeshFilter under this object, including its own.
		if(meshFilters.Length == 0)
		{
			Component[] comps = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[comps.Length];
			int i = 0;
			foreach(Component comp in comps)
			{
				meshFilters[i++] = (MeshFilter)comp;
			}
		}
	
		// count vertices, normals, triangle indices and uvs
		int verticesCount = 0;
        int normalsCount = 0;
		int triangleIndicesCount = 0;
        int uvCount = 0;
		foreach(MeshFilter mesh in meshFilters)
		{
			verticesCount += mesh.mesh.vertices.Length;
			normalsCount += mesh.mesh.normals.Length;
			triangleIndicesCount += mesh.mesh.triangles.Length;
            uvCount += mesh.mesh.uv.Length;
			
           	// use first material
			if(material == null)
			{
				material = mesh.gameObject.renderer.material;
			}
		}
	
		// allocate arrays
		Vector3[] vertices = new Vector3[verticesCount];
		Vector3[] normals = new Vector3[normalsCount];
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[verticesCount];
		int[] indices = new int[triangleIndicesCount];
		Vector2[] uvs = new Vector2[uvCount];
		
		// fill arrays
		int vIndex = 0;
        int nIndex = 0;
		int tIndex = 0;
        int uvIndex = 0;
		int bIndex = 0;
		foreach(MeshFilter mesh in meshFilters)
		{
			foreach(int t in mesh.mesh.triangles)
			{
				// Indices shift by the number of vertices already copied; if the first mesh had 4
				// vertices, index 0 of the second mesh becomes 4.
				indices[tIndex++] = t + vIndex;
			}
	
			bones[bIndex] = mesh.transform;
			// With an identity bind pose, each vertex stays in its source mesh's local space and
			// is placed by that source transform acting as its bone.
			bindPoses[bIndex] = Matrix4x4.identity;
	
			foreach(Vector3 v in mesh.mesh.vertices)
			{
				boneWeights[vIndex].weight0 = 1;
				boneWeights[vIndex].boneIndex0 = bIndex;
				vertices[vIndex ++] = v;
			}
			
			foreach(Vector3 n in mesh.mesh.normals)
			{
				normals[nIndex++] = n;
			}
			
			foreach(Vector2 n in mesh.mesh.uv)
			{
				uvs[uvIndex++] = n;
			}
	
			bIndex ++;
	
			// deactivate old rendered mesh
			MeshRenderer meshRenderer = mesh.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if(meshRenderer)
			{
				// Disabled so the source meshes are not drawn alongside the merged copy.
				meshRenderer.enabled = false;
			}
		}
		
		Mesh m = new Mesh();
		m.name = gameObject.name;
	
		// assign arrays to mesh object
		m.vertices = vertices;
		m.normals = normals;
		m.boneWeights = boneWeights;
		m.uv = uvs;
		// Triangles are set after vertices because Unity checks the indices against the current
		// vertex count.
		m.triangles = indices;
		m.bindposes = bindPoses;
	
		// add and define a new SkinnedMeshRenderer for the related game object
		SkinnedMeshRenderer r = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		r.sharedMesh = m;
		r.bones = bones;
	
		// set material
		renderer.material = material;
	}
}
