/*
 * Shows a win or loss message each time the game-over panel is enabled, turning fireworks on a
 * quarter second after a win and off on every enable and disable.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class UIMenuController_GameOver2 : MonoBehaviour
{
	public TextMeshProUGUI resultLabel;
    public GameObject fireworks;


	// Use this for initialization
	void Start () {
	    
	}
	
	void OnEnable()
	{
        fireworks.SetActive(false);
	    if (SceneScript_Base.Instance.ActiveGame == null)
	    {
		    resultLabel.text = "Game Hasn't been played";
	        return;
	    }

        // A tie counts as a loss, since the score must be strictly above ScoreToBeat.
        if (ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat)
        {
            UpdateResultLabel(true);
        }
        else
        {
            UpdateResultLabel(false);
        }
	}
	
	void OnDisable()
	{
	    fireworks.SetActive(false);
	}
	
	public void UpdateResultLabel(bool didWin)
	{
		if (didWin)
		{
			resultLabel.text = "YOU WON!";
            StartCoroutine("EnableFireworksWithDelay");
		}
		else
		{
			resultLabel.text = "YOU LOST";			
		}
	}

    private IEnumerator EnableFireworksWithDelay()
    {
        yield return new WaitForSeconds(0.25f);
        fireworks.SetActive(true);
    }	
}
