using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One uniform in the uniforms grid; pressing it previews the uniform.
/// </summary>
public class UI_UniformThumbnail : MonoBehaviour
{
	public Image thumbnailImage;
	int _uniformID;

	public void SetThumbnail(int uniformID, Sprite sprite)
	{
		_uniformID = uniformID;
		thumbnailImage.sprite = sprite;
	}

	/// <summary>Button click: UIMenuController_Uniforms above previews this uniform.</summary>
	public void ThumbnailPressed()
	{
		SendMessageUpwards("ThumbnailSelected", _uniformID);
	}
}
