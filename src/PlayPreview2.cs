using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// One play of the playbook screen: its name, a lock while the play is not unlocked, a highlight,
/// and the play diagram, mirrored when the plays are flipped.
/// </summary>
public class PlayPreview2 : MonoBehaviour
{
	public TextMeshProUGUI playNameLabel;
	public GameObject lockedGroup;
	public GameObject highlight;
	public Transform diagram;
	public float popTime = 0.2f;

	/// <summary>Playbook status of an unlocked play.</summary>
	const int Unlocked = 2;
	int _playID;
	bool _flipped;

	public void SetAndUpdatePlay(int playID, bool flipped, bool highlighted, bool animate)
	{
		_playID = playID;
		_flipped = flipped;
		OffensivePlay play = OffensivePlaybook.LoadOffensivePlay(playID);
		playNameLabel.text = play.PlayName.ToUpper();
		lockedGroup.SetActive(play.PlayStatus != Unlocked);
		highlight.SetActive(highlighted);
		diagram.localScale = new Vector3(flipped ? -1f : 1f, 1f, 1f);
		if (animate && gameObject.activeInHierarchy)
		{
			StartCoroutine(Pop_CR());
		}
	}

	/// <summary>The preview's button: while a game waits for a play, an unlocked play, flipped as shown, is the offense's next play.</summary>
	public void PlayPressed()
	{
		OffensivePlay play = OffensivePlaybook.LoadOffensivePlay(_playID);
		if (GameplayController_Base.Instance == null || GameplayController_Base.Instance.CurrentState != GameplayController_Base.GameplayStates.PlaySelection || play.PlayStatus != Unlocked)
		{
			return;
		}
		play.Flipped = _flipped;
		Team_Offense.Instance.SetPlay(play);
		PanelController2.Instance.HidePanel("Playbook", false);
		GameplayController_Base.Instance.PassSelected();
	}

	/// <summary>The preview grows from 80% to full size.</summary>
	IEnumerator Pop_CR()
	{
		for (float t = 0f; t < popTime; t += Time.unscaledDeltaTime)
		{
			transform.localScale = Vector3.one * Mathf.Lerp(0.8f, 1f, t / popTime);
			yield return null;
		}
		transform.localScale = Vector3.one;
	}
}
