/*
 * Debug screen with two IMGUI buttons. "Next Player" destroys the previously loaded player object,
 * loads player number playerCount, and shows that player's name and overall rating in nameLabel.
 * playerCount then advances through 1 to 8. The uniform button has no action.
 */
using UnityEngine;

public class PlayerLoadAndSwap : MonoBehaviour {

    public UILabel nameLabel;
    private GameObject player;
    public int playerCount = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(0f, 20f, 200f, 50f), "Next Player"))
        {
            LoadInitialPlayer();
        }

        if (GUI.Button(new Rect(0f, 60f, 200f, 50f), "ChangeUnis"))
        {
        }
    }

    private void LoadInitialPlayer()
    {
        if (player != null)
            Destroy(player);

        player = PlayerFileManagement.LoadPlayer(playerCount);
        FP_PlayerAttributes attributes = player.GetComponent<FP_PlayerAttributes>();
        nameLabel.text = attributes.FirstName + " " + attributes.LastName + " OVR: " + attributes.Overall;

        // Wraps the counter, so after player 8 the next press loads player 1 again.
        if (playerCount == 8)
            playerCount = 1;
        else
            playerCount++;
    }

    private void LoadNextPlayer()
    {
        PlayerFileManagement.LoadPlayer(3);
    }
}
