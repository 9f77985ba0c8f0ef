// Stand-in for Unity Standard Assets' camera scripts SmoothFollow and SmoothLookAt.
using UnityEngine;

/// <summary>Keeps the camera `distance` behind and `height` above the target, easing there, looking at it.</summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float damping = 3f;

	void LateUpdate()
	{
		if (target == null)
			return;
		Vector3 back = target.forward;
		back.y = 0f;
		Vector3 wanted = target.position - back.normalized * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp(damping * Time.deltaTime, 0f, 1f));
		transform.LookAt(target.position);
	}
}

/// <summary>Turns toward the target, gradually when `smooth` is set.</summary>
public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6f;
	public bool smooth = true;

	void LateUpdate()
	{
		if (target == null)
			return;
		Vector3 toTarget = target.position - transform.position;
		if (toTarget.sqrMagnitude < 1e-8f)
			return;
		if (smooth)
			toTarget = Vector3.Lerp(transform.forward, toTarget.normalized, Mathf.Clamp(damping * Time.deltaTime, 0f, 1f));
		transform.LookAt(transform.position + toTarget);
	}
}
