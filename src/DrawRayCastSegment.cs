using UnityEngine;

/// <summary>
/// Casts a ray from this object along its forward axis, up to range, once a frame, and keeps
/// whether it hit and how far away. In the editor the segment is drawn as a gizmo: red on a hit,
/// green otherwise.
/// </summary>
public class DrawRayCastSegment : MonoBehaviour
{
	public float range;

	/// <summary>
	/// True when the last ray hit something within range.
	/// </summary>
	public bool detected;

	/// <summary>
	/// Distance to the last hit; range when nothing was hit.
	/// </summary>
	public float rayHitDistance;

	void Update()
	{
		RaycastHit hit;
		// Every layer is tested; nothing shows a narrower mask.
		detected = Physics.Raycast(new Ray(transform.position, transform.forward), out hit, range, ~0);
		rayHitDistance = detected ? hit.distance : range;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = detected ? Color.red : Color.green;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * (detected ? rayHitDistance : range));
	}
}
