using UnityEngine;

/// <summary>
/// Small static helpers shared by menus and gameplay.
/// </summary>
public class GT_Helpers
{
	#region Objects and layers

	/// <summary>
	/// Finds an object by name anywhere under the (active) root object named rootName, whether the
	/// object itself is active or not. Null when either is missing.
	/// </summary>
	public static GameObject FindInactiveObject(string rootName, string objectName)
	{
		GameObject root = GameObject.Find(rootName);
		if (root == null)
			return null;

		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
		{
			if (t.name == objectName)
				return t.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Parents the object under the "__Controllers" root, which survives level loads.
	/// </summary>
	public static void AttachToRootController(GameObject go)
	{
		go.transform.parent = Controllers.Instance.transform;
	}

	/// <summary>
	/// Moves every object of the hierarchy that has a renderer onto the named layer.
	/// </summary>
	public static void ChangeRenderersLayer(GameObject go, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			r.gameObject.layer = layer;
		}
	}

	public static void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			MoveToLayer(child, layer);
		}
	}

	public static bool CheckForAndroidBackKey()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static int UniformIDFromTeamID(int teamID)
	{
		return new GT_Team(teamID).Uniform;
	}

	#endregion

	#region Maths

	public static Color Color32toColor(Color32 c)
	{
		return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	/// <summary>
	/// Mirrors a field position across the centre line (x negated).
	/// </summary>
	public static Vector3 FlipV3Horizontal(Vector3 v)
	{
		return new Vector3(-v.x, v.y, v.z);
	}

	/// <summary>
	/// A position in units of screen height to screen pixels.
	/// </summary>
	public static Vector3 AdjustedScreenPos(Vector2 unitPos)
	{
		return new Vector3(unitPos.x * Screen.height, unitPos.y * Screen.height, 0f);
	}

	/// <summary>
	/// The share of the span max - min that a percentage value (0-100) stands for.
	/// </summary>
	public static float RangeValue(float min, float max, float value)
	{
		return (max - min) * Mathf.Clamp(value, 0f, 100f) * 0.01f;
	}

	/// <summary>
	/// Both roots of a t^2 + b t + c = 0, t1 the smaller (NaN when there is none).
	/// </summary>
	public static void SolveQuadratic(float a, float b, float c, out float t1, out float t2)
	{
		if (Mathf.Approximately(a, 0f))
		{
			t1 = t2 = -c / b;
			return;
		}
		float root = Mathf.Sqrt(b * b - 4f * a * c);
		float r1 = (-b - root) / (2f * a);
		float r2 = (-b + root) / (2f * a);
		t1 = Mathf.Min(r1, r2);
		t2 = Mathf.Max(r1, r2);
	}

	#endregion
}
