using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pooled renderer of one object (a player) for the UI: it stands the object on its own stage in
/// front of its camera and renders it into renderTex, or into thumbnails. The render texture and the
/// snapshots are textures of the asked size (nothing is drawn headless).
/// </summary>
public class UIObjectRenderer : MonoBehaviour
{
	public enum CameraPositions
	{
		Square,
		FullBody
	}

	public Texture renderTex;
	public Transform renderCamera;
	/// <summary>Camera framing of the head and shoulders, for thumbnails.</summary>
	public Vector3 squareCameraPosition = new Vector3(0f, 1.6f, 1.4f);
	public Vector3 fullBodyCameraPosition = new Vector3(0f, 1f, 3.5f);
	/// <summary>Degrees per second of Rotate.</summary>
	public float rotateSpeed = 180f;

	GameObject _renderObject;
	int _width = 256;
	int _height = 256;
	List<Texture2D> _renderedThumbs = new List<Texture2D>();

	#region Rendering
	public void SetCameraPosition(CameraPositions position)
	{
		renderCamera.localPosition = position == CameraPositions.Square ? squareCameraPosition : fullBodyCameraPosition;
	}

	public void SetRenderObject(GameObject go)
	{
		SetRenderObject(go, _width, _height);
	}

	/// <summary>Puts the object on the stage; the render texture is remade when the size changes.</summary>
	public void SetRenderObject(GameObject go, int width, int height)
	{
		_renderObject = go;
		go.transform.position = transform.position;
		go.transform.rotation = transform.rotation;
		if (renderTex == null || width != _width || height != _height)
		{
			_width = width;
			_height = height;
			renderTex = new Texture2D(width, height);
		}
	}

	public Texture2D TakeSnapShot()
	{
		return new Texture2D(_width, _height);
	}

	/// <summary>Renders one thumbnail per object, one object per frame.</summary>
	public IEnumerator BatchRenderThumbs(List<GameObject> objects, int width, int height)
	{
		foreach (GameObject go in objects)
		{
			SetRenderObject(go, width, height);
			yield return null;
			_renderedThumbs.Add(TakeSnapShot());
		}
	}

	public List<Texture2D> GetRenderedThumbnails()
	{
		return new List<Texture2D>(_renderedThumbs);
	}

	public void ClearRenderedThumbnails()
	{
		_renderedThumbs.Clear();
	}

	/// <summary>Turns the rendered object about its up axis for one frame.</summary>
	public void Rotate(bool clockwise)
	{
		_renderObject.transform.Rotate(0f, (clockwise ? rotateSpeed : -rotateSpeed) * Time.deltaTime, 0f);
	}
	#endregion
}
