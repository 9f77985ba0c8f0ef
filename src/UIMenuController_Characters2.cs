using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Character dialogue panel (the coach speaking): a header, a text and two buttons. A button text of
/// "hide" hides that button. The left button closes the dialogue; the right one closes it and sends
/// the function name with its argument to the function target.
/// </summary>
public class UIMenuController_Characters2 : MonoBehaviour
{
	public enum DialogueType
	{
		Coach
	}

	public TextMeshProUGUI headerLabel;
	public TextMeshProUGUI bodyLabel;
	public Button buttonL;
	public Button buttonR;

	string _functionName;
	int _functionArg;
	GameObject _functionTarget;

	public void SetCharacterDialogue(DialogueType type, string header, string body, string buttonTextL, string buttonTextR, string functionName, int functionArg, GameObject functionTarget)
	{
		headerLabel.text = header;
		bodyLabel.text = body;
		SetButton(buttonL, buttonTextL);
		SetButton(buttonR, buttonTextR);
		_functionName = functionName;
		_functionArg = functionArg;
		_functionTarget = functionTarget;
	}

	void SetButton(Button button, string text)
	{
		button.gameObject.SetActive(text != "hide");
		button.GetComponentInChildren<TextMeshProUGUI>(true).text = text;
	}

	/// <summary>Left button click.</summary>
	public void ButtonLPressed()
	{
		GetComponent<Panel_Base>().HidePanel();
	}

	/// <summary>Right button click.</summary>
	public void ButtonRPressed()
	{
		GetComponent<Panel_Base>().HidePanel();
		if (_functionTarget != null)
		{
			_functionTarget.SendMessage(_functionName, _functionArg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
