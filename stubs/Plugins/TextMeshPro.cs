// Stand-in for TextMesh Pro (TMPro): text components keep their text and colours and draw nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		[SerializeField] protected string m_text = "";
		[SerializeField] Color32 m_faceColor = new Color(1f, 1f, 1f, 1f);
		[SerializeField] Color32 m_outlineColor = new Color(0f, 0f, 0f, 1f);

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public Color32 faceColor
		{
			get { return m_faceColor; }
			set { m_faceColor = value; }
		}

		public Color32 outlineColor
		{
			get { return m_outlineColor; }
			set { m_outlineColor = value; }
		}
	}

	/// <summary>TextMesh Pro text on a uGUI canvas.</summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}

	/// <summary>TextMesh Pro text in the 3D world.</summary>
	public class TextMeshPro : TMP_Text
	{
	}
}
