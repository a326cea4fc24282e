using UnityEngine;
using TORBEZA.GameJame.Entity.Character.Badguy;

/// <summary>
/// Shows what the child BadguyFieldOfView can see: rays on the Default layer across its cone, out to
/// its circle radius, give the area reached as a triangle fan in the mesh of a child "Vision".
/// </summary>
public class VisionCaster : MonoBehaviour {

	public int rayCount = 30;

	private BadguyFieldOfView fieldOfView;
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;

	void Awake() {
		GameObject vision = new GameObject("Vision");
		vision.transform.parent = transform;
		vision.transform.localPosition = Vector3.zero;
		vision.transform.localRotation = Quaternion.identity;
		meshFilter = vision.AddComponent<MeshFilter>();
		meshRenderer = vision.AddComponent<MeshRenderer>();
	}

	void Start() {
		RebuildVisionMesh();
	}

	void OnEnable() {
		meshRenderer.enabled = true;
	}

	void OnDisable() {
		meshRenderer.enabled = false;
	}

	public void RebuildVisionMesh() {
		if (fieldOfView == null) {
			fieldOfView = GetComponentInChildren<BadguyFieldOfView>();
		}
		float radius = fieldOfView.GetComponent<CircleCollider2D>().radius;
		Vector2 origin = fieldOfView.transform.position;
		// Faces as the field of view does: up turned by its angle, the other way on a flipped parent.
		float facing = fieldOfView.transform.eulerAngles.z + (transform.localScale.x < 0 ? 180 : 0);
		int layerMask = 1 << LayerMask.NameToLayer("Default");

		Vector3[] vertices = new Vector3[rayCount + 2];
		int[] triangles = new int[rayCount * 3];
		vertices[0] = meshFilter.transform.InverseTransformPoint(origin);
		for (int i = 0; i <= rayCount; i++) {
			float angle = facing + fieldOfView.fieldOfView * ((float)i / rayCount - 0.5f);
			Vector2 direction = Quaternion.Euler(0, 0, angle) * Vector3.up;
			RaycastHit2D hit = Physics2D.Raycast(origin, direction, radius, layerMask);
			Vector2 end = hit.collider != null ? hit.point : origin + direction * radius;
			vertices[i + 1] = meshFilter.transform.InverseTransformPoint(end);
			// Each triangle starts at the eye, vertex 0, which the new array already holds.
			if (i < rayCount) {
				triangles[i * 3 + 1] = i + 1;
				triangles[i * 3 + 2] = i + 2;
			}
		}
		meshFilter.mesh.vertices = vertices;
		meshFilter.mesh.triangles = triangles;
	}
}
