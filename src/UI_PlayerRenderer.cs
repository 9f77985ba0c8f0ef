/*
 * Shows one player model in a UI RawImage by borrowing a UIObjectRenderer from the
 * ObjectRendererSpawnPool on enable and returning it to the pool on disable. A caller hands over a
 * player, either as an object that is already loaded or by ID, which is loaded here. Either way
 * the player is frozen in an idle pose, can be put in the career team's uniform, and is handed to
 * the renderer at the image's pixel size. The renderer's texture is then shown in
 * playerTargetImage. Rotation flags set from outside are applied to the renderer each frame, and
 * the camera position is kept so a newly spawned renderer gets it too.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class UI_PlayerRenderer : MonoBehaviour {

    /// <summary>
    /// The image the object renderer will use as a texture to display the rendered player
    /// </summary>
    public RawImage playerTargetImage;

    /// <summary>
    /// He who renders
    /// </summary>
    public UIObjectRenderer objectRenderer;

    // Use this for initialization
    void Start(){

    }

    // Update is called once per frame
    void Update() {

        // Runs every frame while the component is enabled; with neither rotate flag set it does
        // nothing.
        UpdateRotation();
    }


    /// <summary>
    /// Each enable gets a renderer again, because OnDisable despawns it and clears objectRenderer.
    /// </summary>
    void OnEnable() {

        //Initialize the player render camera
        InitPlayerRenderCam();
    }


    void OnDisable() {

        //Unload the renderer and player
        if (objectRenderer != null) {
            // The renderer is despawned back under the pool's own transform, and objectRenderer is
            // cleared only when that transform exists.
            Transform objectRendererRoot = PoolManager.Pools["ObjectRendererSpawnPool"].transform;
            if (objectRendererRoot != null) {
                PoolManager.Pools["ObjectRendererSpawnPool"].Despawn(objectRenderer.transform, objectRendererRoot);
                if (_activePlayer != null) {
                    PlayerFileManagement.UnloadPlayer(_activePlayer.transform);
                }
                objectRenderer = null;
                _activePlayer = null;
            }
            // A player is still set here only if the pool transform was null; the player is then
            // unloaded anyway while the renderer reference stays.
            if (_activePlayer != null) {
                PlayerFileManagement.UnloadPlayer(_activePlayer.transform);
                _activePlayer = null;
            }
        }
    }



    /// <summary>
    /// Creates and/or initializes the player render camera
    /// </summary>
    private void InitPlayerRenderCam() {

        // A renderer kept from before is only reactivated; otherwise one is spawned under the
        // instances root.
        if (objectRenderer == null) {
            Transform objectRendererPrefab = PoolManager.Pools["ObjectRendererSpawnPool"].prefabs["UIObjectRenderer"];
            // Without the prefab nothing is spawned, and the image keeps its old texture.
            if (objectRendererPrefab == null) {
                Debug.Log("Can't Find THE ObjectRenderer Prefab");
                return;
            }

            Transform rendererTrans = PoolManager.Pools["ObjectRendererSpawnPool"].Spawn(objectRendererPrefab, Settings.InstacesRootTransform());
            if (rendererTrans != null) {

                objectRenderer = rendererTrans.GetComponent<UIObjectRenderer>();
            }
        }
        else {
            objectRenderer.gameObject.SetActive(true);
            
        }

        // Applies the position stored by SetCameraPosition, so a call made while disabled takes
        // effect here.
        objectRenderer.SetCameraPosition(_camPosition);

        // The image shows the renderer's texture even before any player is assigned.
        playerTargetImage.texture = objectRenderer.renderTex;
    }

    /// <summary>
    /// Displayed player Info
    /// </summary>
    private int _playerID;
    /// <summary>
    /// The player currently shown; OnDisable and LoadPlayer unload it, including a player passed in
    /// through SetPlayer(FP_Controller_Base).
    /// </summary>
    private FP_Controller_Base _activePlayer;
    /// <summary>
    /// Set by RotateRight and RotateLeft and read each frame by UpdateRotation.
    /// </summary>
    private bool _rotateRight;
    private bool _rotateLeft;
    /// <summary>
    /// Kept so the position can be reapplied to a newly spawned renderer.
    /// </summary>
    private UIObjectRenderer.CameraPositions _camPosition;

    public void SetCameraPosition(UIObjectRenderer.CameraPositions camPos) {
        _camPosition = camPos;
        if (objectRenderer != null) {
            objectRenderer.SetCameraPosition(_camPosition);
        }
    }


    public void UpdateUniform(int uniID) {

        // The Unity object test also returns here when the player has been destroyed.
        if (!_activePlayer) return;

        // Sets the uniform, refreshes the appearance and then activates the player, in that order.
        _activePlayer.Attributes.UniformID = uniID;

        _activePlayer.Attributes.Appearance.UpdateAppearance();


        _activePlayer.gameObject.SetActive(true);
    }


    /// <summary>
    /// The player is used as given, so nothing is unloaded first as in the ID overload.
    /// </summary>
    public void SetPlayer(FP_Controller_Base player, bool useTeamUniform = true) {

        _activePlayer = player;
        PrepPlayerForDisplay(useTeamUniform);
        AssignPlayerToRenderObject();
    }

    public void SetPlayer(int playerID, bool useTeamUniform = true) {

        // StartCoroutine runs the routine up to its first yield at once, so the player is loaded
        // and assigned before this method returns.
        StartCoroutine(DelaySetPlayer_CR(playerID, useTeamUniform));
    }

    private IEnumerator DelaySetPlayer_CR(int playerID, bool useTeamUniform) {

        LoadPlayer(playerID);
        // Both flags are set after loading and before the player is prepped; UpdateUniform later
        // sets the uniform, refreshes the appearance and activates the player.
        _activePlayer.Attributes.updateAppearance = false;
        _activePlayer.Attributes.hiddenUntilUniformApplied = true;

        PrepPlayerForDisplay(useTeamUniform);

        AssignPlayerToRenderObject();

        yield return null;
       
    }

    private void LoadPlayer(int playerID) {
        // A player loaded here earlier is unloaded first, so only the one shown stays loaded.
        if (_activePlayer != null) {
            PlayerFileManagement.UnloadPlayer(_activePlayer.transform);
        }
        // The loaded object must carry FP_Controller_Base, which becomes the active player.
        GameObject playerGO = PlayerFileManagement.LoadPlayer(playerID);
        _activePlayer = playerGO.GetComponent<FP_Controller_Base>();
    }


    private void PrepPlayerForDisplay(bool useTeamUniform) {

        // Fetches the same component from its own game object, so _activePlayer keeps its value.
        _activePlayer = _activePlayer.GetComponent<FP_Controller_Base>();
        // Idle pose, no state and no motor processing keep the model standing still while it is
        // rendered.
        _activePlayer.GetComponent<FP_AvatarController>().Idle(0,true);
        _activePlayer.CurrentState = FP_Controller_Base.PlayerStates.None;
        _activePlayer.Motor.ProcessMotor = false;
        // Each display gets its own random yaw of -20 to 20 degrees about the up axis.
        _activePlayer.Rotator.transform.localRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(-20f, 20f), 0f);
        if (useTeamUniform) {
            // With useTeamUniform the uniform ID comes from the career team; otherwise the
            // player's own uniform ID is left as it was.
            int teamUniID = GT_Helpers.UniformIDFromTeamID(Career.Instance.CareerTeamID);
            _activePlayer.Attributes.UniformID = teamUniID;
        }
        // Puts the player's renderers on the UIObjectRender layer.
        GT_Helpers.ChangeRenderersLayer(_activePlayer.gameObject, "UIObjectRender");
    }

    private void AssignPlayerToRenderObject() {

        // The pixel-adjusted rect gives the image's size in pixels; the casts drop fractions, e.g.
        // 255.6 by 400.2 becomes 255 by 400.
        Rect currentRenderRect = playerTargetImage.GetPixelAdjustedRect();
        
        objectRenderer.SetRenderObject(_activePlayer.gameObject, (int)currentRenderRect.width, (int)currentRenderRect.height);
        // Reassigned after SetRenderObject receives the current size, so the image shows the
        // texture the renderer holds after that call.
        playerTargetImage.texture = objectRenderer.renderTex;
    }

    /// <summary>
    /// handles all rotating functions of the render
    /// </summary>
    private void UpdateRotation() {

        // If both flags are set, both calls run in the same frame, the right turn first.
        if (_rotateRight) {

            objectRenderer.Rotate(true);
        }

        if (_rotateLeft) {
            objectRenderer.Rotate(false);

        }
    }

    /// <summary>
    /// The flag keeps its value until the next call, so rotation goes on every frame until this is
    /// called with false.
    /// </summary>
    public void RotateRight(bool shouldRotate) {
        _rotateRight = shouldRotate ? true : false;
    }

    public void RotateLeft(bool shouldRotate) {
        _rotateLeft = shouldRotate ? true : false;
    }




}
