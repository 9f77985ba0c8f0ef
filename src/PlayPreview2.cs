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

	public void SetAndUpdatePlay(int playID, bool flipped, bool highlighted, bool animate)
	{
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
