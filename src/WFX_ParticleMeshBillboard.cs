/*
 * Turns a particle mesh to face the camera. It copies the renderer's mesh so the shared asset is
 * not changed. Each time a camera is about to render the object, it rotates the saved vertices to
 * the camera's orientation.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] rvertices;

	void Awake()
	{
		// The copy is edited instead of the original mesh asset.
		mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[mesh.vertices.Length];
		for(int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}

	void OnWillRenderObject()
	{
		if(mesh == null || Camera.current == null)
			return;

		Quaternion lookRot = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion invRot = Quaternion.Inverse(transform.rotation);
		for(int i = 0; i < rvertices.Length; i++)
		{
			rvertices[i] = lookRot * vertices[i];
			// Undoing the object's rotation keeps the mesh facing the camera whatever the
			// transform's rotation is.
			rvertices[i] = invRot * rvertices[i];
		}

		mesh.vertices = rvertices;
	}
}
