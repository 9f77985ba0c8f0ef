// Stand-in for Unity's UI (Canvas, CanvasGroup, IMGUI GUI, and the uGUI widgets of UnityEngine.UI): widgets keep their state and draw nothing.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public float scaleFactor = 1f, planeDistance = 100f;
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>
		/// Always false here, unlike Unity's GUI.Button, which returns true in the frame the button
		/// is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public virtual bool IsInteractable() => m_Interactable;
	}

	public class Graphic : MonoBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		public bool raycastTarget = true;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();
		public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : default;
		/// <summary>
		/// Empty here; Unity fades the graphic's CanvasRenderer alpha toward the target over the
		/// duration.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite;
		public Type type;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn
		{
			get => m_IsOn;
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
		public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
		public float normalizedValue { get => Mathf.InverseLerp(m_MinValue, m_MaxValue, value); set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		protected virtual void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] protected string m_Text = "";
		public int characterLimit;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public string text
		{
			get => m_Text;
			set
			{
				value ??= "";
				if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
				if (m_Text == value) return;
				m_Text = value; onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		/// <summary>
		/// A plain stored value here; Unity's ScrollRect derives it from the content and viewport
		/// bounds and moves the content when it is set.
		/// </summary>
		public Vector2 normalizedPosition { get; set; }
		public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
		public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
	}

	/// <summary>
	/// Layout groups, LayoutElement and ContentSizeFitter only hold their settings here; Unity uses
	/// them to place and size RectTransforms.
	/// </summary>
	public abstract class LayoutGroup : MonoBehaviour
	{
		public TextAnchor childAlignment;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true, childForceExpandHeight = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100), spacing;
		public int constraintCount = 2;
	}

	public class LayoutElement : MonoBehaviour
	{
		[SerializeField] float m_MinWidth = -1, m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
		public bool ignoreLayout;
		public virtual float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
		public virtual float minHeight { get => m_MinHeight; set => m_MinHeight = value; }
		public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
		public virtual float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
		public virtual float flexibleWidth { get => m_FlexibleWidth; set => m_FlexibleWidth = value; }
		public virtual float flexibleHeight { get => m_FlexibleHeight; set => m_FlexibleHeight = value; }
	}

	public class ContentSizeFitter : MonoBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }
		public FitMode horizontalFit, verticalFit;
	}

	/// <summary>
	/// Nothing reads these settings here, so no Canvas scale follows the screen, as Unity's
	/// CanvasScaler makes it do.
	/// </summary>
	public class CanvasScaler : MonoBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight, scaleFactor = 1f;
	}

	/// <summary>
	/// No clipping happens here; Unity's Mask hides child graphics outside its shape.
	/// </summary>
	public class Mask : MonoBehaviour
	{
		public bool showMaskGraphic = true;
	}
}
