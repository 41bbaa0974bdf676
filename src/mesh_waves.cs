using UnityEngine;
using System; 

/// <summary>
/// Moves the vertex heights of the shared mesh each frame, so every object using that mesh waves
/// with it.
/// </summary>
[Serializable]
public class mesh_waves : MonoBehaviour
{
	public float waves_heightor = 0.25f;
	public float waves_speedor = 12.0f;

	private float[] sin_table;

	public virtual void Start () {
		// One-degree sine lookup table with 360 entries.
		sin_table = new float[ 360];
		for( int ii=0; ii<360; ii++)
			sin_table[ii] = Mathf.Sin( Mathf.Deg2Rad * ii);
	}
		
	public virtual void  Update () {
		
		Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).sharedMesh;

		Vector3[] vertices = mesh.vertices;

		for (int ii=0; ii<vertices.Length; ii++) {
			// Each vertex phase is offset by 2 radians per index. The phase is wrapped to [0, 2π]
			// and then floored to degrees; the full period's 360 wraps to 0, inside the table.
			vertices[ii].y = sin_table[ (int)Mathf.Floor( Mathf.Rad2Deg*Mathf.Repeat(waves_speedor*Time.time+ii*2, 2.0f*Mathf.PI)) % 360]*waves_heightor;
		}

		mesh.vertices = vertices;
		// The edited heights change surface slopes, so normals must be rebuilt for lighting.
		mesh.RecalculateNormals ();
	}
};
