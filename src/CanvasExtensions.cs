using UnityEngine;

public static class CanvasExtensions
{
	/// <summary>
	/// Position of a world point on the canvas, relative to the canvas centre (anchored position of a
	/// centre-anchored element).
	/// </summary>
	public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 worldPosition, Camera camera)
	{
		Vector3 viewportPosition = camera.WorldToViewportPoint(worldPosition);
		Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
		return new Vector2((viewportPosition.x - 0.5f) * canvasSize.x, (viewportPosition.y - 0.5f) * canvasSize.y);
	}
}
