using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode too, so this rect follows sourceRect while layouts are edited. It copies the
/// rect's actual width, and its height when copyHeight is set, not sourceRect.sizeDelta.
/// </summary>
[ExecuteInEditMode]
public class UI_RectCopier : MonoBehaviour {

    public RectTransform sourceRect;

    public bool copyHeight;

    private RectTransform _rect;

    private LayoutGroup _layoutGroup;

	// Use this for initialization
	void Start () {
        _rect = GetComponent<RectTransform>();

    }
	
	// Update is called once per frame
	void Update () {
        CheckAndCopy();
	}


    private void CheckAndCopy() {

        if (!sourceRect) return;
        
            _rect.sizeDelta = new Vector2(sourceRect.rect.width, copyHeight ? sourceRect.rect.height : _rect.sizeDelta.y);
    }
}
