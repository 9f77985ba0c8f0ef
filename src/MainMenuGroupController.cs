/*
 * Sets up and tears down a main-menu scene group. At start it hides and destroys a placeholder
 * player. When disabled it turns off the menu camera, its two loaded players, every direct child
 * and then the group object itself, and disables the score-board cameras. The sequence method does
 * the reverse: it shows the children, fills two placement slots with loaded free agents, enables
 * the camera and starts the camera-path animation. The two cached player fields persist between
 * runs, so a filled slot is reused rather than loaded again.
 */
using UnityEngine;

public class MainMenuGroupController : MonoBehaviour
{		
	public Camera mainMenuCamera;
	public GameObject standInPlayer;
	private FP_Controller_Base _menuPlayerKapernick;
	private FP_Controller_Base _menuPlayerBryant;	
	
	//Placement
	public Transform kaepernickPlacement;
	public Transform bryantPlacement;

	public CameraPathAnimator camPathAnimator;
	
	// Use this for initialization
	void Start ()
	{
        // Deactivating first hides the placeholder at once, because Destroy only removes it at the
        // end of the frame.
        if (standInPlayer != null)
        {
            standInPlayer.SetActive(false);
            Destroy(standInPlayer);
        }
	}

	void OnDisable()
	{
		StopMainMenuSequence();
	}

	#region Main Menu Sequence ------------------------------------------------------
	private void StartMainMenuSequence()
	{
		SetElementsActive(true);
		// Free agent 1 gets uniform 4 in the first slot, and free agent 2 gets uniform 5 in the
		// second.
		LoadMenuPlayer(kaepernickPlacement, 1, 4, true);
		
		LoadMenuPlayer(bryantPlacement, 2, 5, false);

		StartMainMenuCamera ();
		StartAnimations ();
		
	}
	
	private void SetElementsActive(bool isActive)
	{
		if (_menuPlayerKapernick != null)
			_menuPlayerKapernick.gameObject.SetActive(isActive);
		
		if (_menuPlayerBryant != null)
			_menuPlayerBryant.gameObject.SetActive(isActive);
		
		foreach (Transform child in transform)
			child.gameObject.SetActive(isActive);
		
		// Only the false case touches this object. Turning the children on does not reactivate the
		// group, so they stay hidden unless the group is already active.
		if (!isActive)
			gameObject.SetActive(isActive);
	}	
	
	private void StartMainMenuCamera()
	{
		mainMenuCamera.enabled = true;
	}
	
	private void StopMainMenuSequence()
	{
		mainMenuCamera.enabled = false;
		SetElementsActive(false);
		ScoreBoardCameraController.Instance.DisableAllCameras();
	}	
	#endregion

	#region Player Loader ---------------------------------------------------------
	/// <summary>
	/// Fills a slot at most once. It returns early if the slot is already filled or if loading
	/// returns null or a player without attributes, which leaves the slot empty so a later call can retry.
	/// </summary>
	private void LoadMenuPlayer(Transform placementTransform, int freeAgentNum, int uniformID, bool isKaepernick)
	{
		// The local copies the field's reference, so assigning it below does not fill the slot;
		// the write-back at the end does.
		FP_Controller_Base menuPlayer = (isKaepernick) ? _menuPlayerKapernick: _menuPlayerBryant;
		
		if (menuPlayer != null) // Already loaded no work to do.
			return;
		
		GameObject playerObj = PlayerFileManagement.LoadFreeAgent(freeAgentNum);
		if (playerObj == null)
			return;
		
		menuPlayer = playerObj.GetComponent<FP_Controller_Base>();

        if(menuPlayer.Attributes == null)
        {
            Debug.LogError("Hey, This is Null!!!");
            return;
        }
		menuPlayer.Attributes.UniformID = uniformID;
		menuPlayer.Attributes.Appearance.UpdateAppearance();
		playerObj.transform.position = placementTransform.position;
		playerObj.transform.parent = placementTransform;
		playerObj.transform.rotation = placementTransform.rotation;
		// Parenting after the position and rotation are set keeps that world pose. Resetting the
		// local scale afterwards makes the player take on the placement's own scale.
		playerObj.transform.localScale = Vector3.one;
		
		if (isKaepernick)
			_menuPlayerKapernick = menuPlayer;
		else
			_menuPlayerBryant = menuPlayer;
	}
	#endregion
	
	private void StartAnimations()
	{
		// Without an animator, the random score-board camera is not shown either.
		if (camPathAnimator == null)
			return;
		
		camPathAnimator.Play();
		
		ScoreBoardCameraController.Instance.ShowRandomMainMenuCamera();
	}
}
