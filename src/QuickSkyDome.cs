/*
 * Turns the attached mesh inside out at start so its surface faces inward, as a sky dome seen from
 * within.
 */
using UnityEngine;

public class QuickSkyDome : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		MeshFilter filter = transform.GetComponent("MeshFilter") as MeshFilter;
		// filter.mesh gives this object its own mesh instance, leaving the shared asset unchanged.
		Mesh mesh = filter.mesh;
	
		int[] triangles = mesh.triangles;
		int numTriangles = triangles.Length / 3;
		for (int i = 0; i < numTriangles; ++i)
		{
			// Swapping each triangle's first and third index reverses its winding, so front faces
			// point inward.
			int temp = triangles[i * 3 + 0];
			triangles[i * 3 + 0] = triangles[i * 3 + 2];
			triangles[i * 3 + 2] = temp;
		}
		
		Vector2[] uv = mesh.uv;
		for (int i=0; i < uv.Length; ++i)
		{
			// Mirroring u keeps the texture from appearing reversed from inside.
			uv[i] = new Vector2(1 - uv[i].x, uv[i].y);
		}

		Vector3[] normals = mesh.normals;
		for (int i = 0; i < normals.Length; ++i)
		{
			normals[i] = -normals[i];
		}
		// The mesh getters return copies, so the edited arrays must be assigned back.
		mesh.uv = uv;			
		mesh.triangles = triangles;	
		mesh.normals = normals;
	}
}
