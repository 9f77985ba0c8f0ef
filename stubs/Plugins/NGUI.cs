// Stand-in for NGUI (2.x widgets): widgets keep their state and draw nothing.
using UnityEngine;

/// <summary>
/// Widgets only store their values and nothing is drawn; UIGrid lays its children out in one
/// unsorted row, where NGUI's grid can also wrap into rows and sort.
/// </summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}
}

public class UISprite : UIWidget
{
}

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;

	/// <summary>Clip rectangle: x, y centre; z, w size.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set { rawValue = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool hideInactive = true;

	/// <summary>Lays the children out in one row, cellWidth apart, keeping their depth.</summary>
	public void Reposition()
	{
		int slot = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(slot++ * cellWidth, 0f, child.localPosition.z);
		}
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}
