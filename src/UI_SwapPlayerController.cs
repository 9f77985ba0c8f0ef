/*
 * Builds a scrolling list of players who can replace the one set through SetActivePlayerInfo, with
 * a rendered thumbnail in each slot. Each time the object starts or is re-enabled, it borrows a
 * UIObjectRenderer from the pool and loads the candidates, waiting a frame after each one. It
 * creates a UI_ScrollPlayerSlot per player, renders all thumbnails in one batch, applies them in
 * load order, then places the section labels and unloads the models. Quarterbacks come from the
 * bench list only; receivers come from the active list without the current player, followed by the
 * bench list. OnDisable returns the renderer and destroys the slots, and SetActivePlayerInfo is
 * expected to run before each enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class UI_SwapPlayerController : MonoBehaviour {

    public GameObject swapSlotPrefab;

    private UIObjectRenderer objectRenderer;
    public Transform scrollSlotRoot;
    public RectTransform layoutRoot;

    /// <summary>
    /// Section labels for the active and bench players
    /// </summary>
    public RectTransform activeLabel;
    public RectTransform benchLabel;

    /// <summary>
    /// Last object displayed when there are no players to choose from.
    /// </summary>
    public RectTransform freeAgentMessage;

    /// <summary>
    /// Slots in the order their players loaded, which matches the order of _loadedPlayers and of
    /// the rendered thumbnails.
    /// </summary>
    private List<UI_ScrollPlayerSlot> _swapPlayerSlotList;

    /// <summary>
    /// Player models loaded for the thumbnails and not yet unloaded.
    /// </summary>
    private List<GameObject> _loadedPlayers = new List<GameObject>();

    /// <summary>
    /// A value of -1 here or in activePanelIndex marks the info as unset; Cancel sets it, and the
    /// loader then stops.
    /// </summary>
    public int activePlayerID;
    public int activePanelIndex;
    public int activePlayerPositionID;
    public GameObject loadingIndicator;

    /// <summary>
    /// OnEnable runs before Start on the first activation, so this flag keeps the list from being
    /// built twice then.
    /// </summary>
    private bool _started = false;

    // Use this for initialization
    void Awake () {
        _swapPlayerSlotList = new List<UI_ScrollPlayerSlot>();
	}

    void Start() {

        _started = true;
        StartOrEnable();
    }

    void OnEnable() {

        if (_started) {
            StartOrEnable();
        }
    }

    void StartOrEnable() {
        loadingIndicator.gameObject.SetActive(true);
        InitPlayerRenderCam();
        // The position value comes from SetActivePlayerInfo, which adds one to the panel index.
        FP_PlayerAttributes.Positions checkPosition = (FP_PlayerAttributes.Positions)activePlayerPositionID;

        LoadAvaialblePlayers(checkPosition);
    }

    void OnDisable() {

        // Every disable releases the renderer, destroys the slots and unloads any models a stopped
        // load left loaded, so each enable rebuilds the list from scratch.
        DisableObjectRenderer();
        DestroyAllSlots();
        UnloadLoadedPlayers();
    }

    void DisableObjectRenderer() {
        if (objectRenderer != null) {
            // Despawned into the pool, with objectRenderer cleared so the next enable spawns one
            // again; if the pool transform is null, the reference stays and is reactivated
            // instead.
            Transform objectRendererRoot = PoolManager.Pools["ObjectRendererSpawnPool"].transform;
            if (objectRendererRoot != null) {
                PoolManager.Pools["ObjectRendererSpawnPool"].Despawn(objectRenderer.transform, objectRendererRoot);
                objectRenderer = null;
            }
        }
    }

    void DestroyAllSlots() {
        foreach (UI_ScrollPlayerSlot s in _swapPlayerSlotList) {
            // Destroy takes effect at the end of the frame, while the list is emptied now.
            Destroy(s.gameObject);
        }

        _swapPlayerSlotList.Clear();
    }

    void UnloadLoadedPlayers() {
        foreach (GameObject player in _loadedPlayers) {
            // A Unity null check, so models already destroyed elsewhere are skipped.
            if (player != null) {
                PlayerFileManagement.UnloadPlayer(player.transform);
            }
        }
        _loadedPlayers.Clear();
    }

    /// <summary>
    /// Creates and/or initializes the player render camera
    /// </summary>
    private void InitPlayerRenderCam() {

        if (objectRenderer == null) {
            Transform objectRendererPrefab = PoolManager.Pools["ObjectRendererSpawnPool"].prefabs["UIObjectRenderer"];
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

        // Every thumbnail uses the Square camera position; no texture is shown here because each
        // slot gets its own.
        objectRenderer.SetCameraPosition(UIObjectRenderer.CameraPositions.Square);
    }

    public void SetActivePlayerInfo(int playerID, int panelID) {
        activePlayerID = playerID;
        activePanelIndex = panelID;
        // The position ID is the panel index plus one, e.g. panel 0 gives 1 and panel 2 gives 3.
        activePlayerPositionID = activePanelIndex + 1;
    }


	public void LoadAvaialblePlayers(FP_PlayerAttributes.Positions playerPosition) {
        StartCoroutine(LoadAvailablePlayer_CR(playerPosition));
    }

    IEnumerator LoadAvailablePlayer_CR(FP_PlayerAttributes.Positions playerPosition) {

        //Simple error checking
        if (activePlayerID == -1 || activePanelIndex == -1 || playerPosition == FP_PlayerAttributes.Positions.None) {
            Debug.Log("Player Info Has Not been set");
            loadingIndicator.gameObject.SetActive(false);

            yield break;
        }

        // The labels and the message are parked under this object and hidden, so the slot root
        // holds only slots until they are placed back.
        activeLabel.SetParent(transform);
        activeLabel.gameObject.SetActive(false);
        benchLabel.SetParent(transform);
        benchLabel.gameObject.SetActive(false);
        freeAgentMessage.SetParent(transform);
        freeAgentMessage.gameObject.SetActive(false);

        //Remove any previously loaded slots
        if (_swapPlayerSlotList.Count > 0) {
            for (int i = 0; i < _swapPlayerSlotList.Count; i++) {
                Destroy(_swapPlayerSlotList[i].gameObject);
            }
        }
        _swapPlayerSlotList.Clear();

        //Load the applicable player game objects, active and bench
        List<int> availableCombinedPlayerIDs = new List<int>();

        List<int> availableActivePlayerIDs = null;
        List<int> availableBenchPlayerIDs = null;

        bool swappingReceivers = false;

        // QB candidates are the bench QB IDs only; any other position uses the receiver lists.
        if (playerPosition == FP_PlayerAttributes.Positions.QB) {
            availableCombinedPlayerIDs = PlayerFileManagement.GetTeamBenchQBIDs();
        }
        else {
            availableActivePlayerIDs = FetchActiveReceiverIDs();
            availableBenchPlayerIDs = FetchBenchReceiverIDs();

            foreach (int id in availableActivePlayerIDs) {
                availableCombinedPlayerIDs.Add(id);
            }
            foreach (int id in availableBenchPlayerIDs) {
                availableCombinedPlayerIDs.Add(id);
            }

            swappingReceivers = true;
        }

        GameObject playerGO = null;
        GameObject slotGO = null;
        UI_ScrollPlayerSlot swapSlot = null;
        FP_PlayerAttributes attr = null;
        string name = string.Empty;

        foreach (int id in availableCombinedPlayerIDs) {

            // An ID that fails to load gets no slot and no thumbnail, which keeps slots and models
            // in the same order.
            playerGO = PlayerFileManagement.LoadPlayer(id);

            if (playerGO == null) continue;
            // Listed at once, so that a disable during the yield below unloads it too.
            _loadedPlayers.Add(playerGO);

            attr = playerGO.GetComponent<FP_PlayerAttributes>();
            attr.UniformID = GT_Helpers.UniformIDFromTeamID(Career.Instance.CareerTeamID);
            attr.Appearance.UpdateAppearance();
            // Waits one frame after each appearance update before the slot is built.
            yield return null;

            slotGO = Instantiate(swapSlotPrefab);
            slotGO.transform.SetParent(scrollSlotRoot);
            // Scale is reset to one after reparenting to the slot root.
            slotGO.GetComponent<RectTransform>().localScale = Vector3.one;
            slotGO.name = slotGO.name + "-" + id;

            swapSlot = slotGO.GetComponent<UI_ScrollPlayerSlot>();

            name = attr.FirstName +" "+ attr.LastName;
            // The basic overload leaves the slot unlocked and its display mode untouched.
            swapSlot.SetSlotData(attr.PlayerID, name, (int)attr.Overall);


            GT_Helpers.ChangeRenderersLayer(playerGO, "UIObjectRender");
            _swapPlayerSlotList.Add(swapSlot);
        }

        //Render the thumbnails in one batch
        swapSlot = swapSlotPrefab.GetComponent<UI_ScrollPlayerSlot>();
        int thumbWidth = (int)swapSlot.playerImage.rectTransform.rect.width;
        int thumbHeight = (int)swapSlot.playerImage.rectTransform.rect.height;

        // Waits for the renderer's batch to finish; every loaded model is rendered, one for each
        // slot.
        yield return StartCoroutine(objectRenderer.BatchRenderThumbs(_loadedPlayers, thumbWidth, thumbHeight));

        //Get the rendered thumnails and apply them to our loaded swap slots
        List<Texture2D> renderedThumbs = objectRenderer.GetRenderedThumbnails();

        // A count mismatch stops here, leaving the slots without thumbnails, the loading indicator
        // on and the models loaded until OnDisable unloads them.
        if (renderedThumbs.Count != _swapPlayerSlotList.Count) {
            Debug.LogError("Rendered Thumbs: " + renderedThumbs.Count + " swapPlayerList Count: " + _swapPlayerSlotList.Count);
            yield break;
        }

        for (int i = 0; i < _swapPlayerSlotList.Count; i++) {
            _swapPlayerSlotList[i].SetSlotThumbnail(renderedThumbs[i]);
            _swapPlayerSlotList[i].gameObject.SetActive(true);
        }

        //Add the labels for the active and bench sections
        if (swappingReceivers) {
            
            activeLabel.gameObject.SetActive(true);
            activeLabel.SetParent(scrollSlotRoot);
            activeLabel.SetAsFirstSibling();

            // When every active receiver loaded, the active label sits at index 0 and their slots
            // at 1 to n, so the bench label goes at n + 1; e.g. 3 active receivers put it at 4.
            int benchRostIndex = availableActivePlayerIDs.Count + 1;

            benchLabel.gameObject.SetActive(true);
            benchLabel.SetParent(scrollSlotRoot);
            benchLabel.SetSiblingIndex(benchRostIndex);

            //Add the message for no available players
            if (availableBenchPlayerIDs.Count == 0) {
                freeAgentMessage.gameObject.SetActive(true);
                freeAgentMessage.SetParent(scrollSlotRoot);
                freeAgentMessage.SetAsLastSibling();
            }
        }
        else {

            //Add the message for no available players
            if (availableCombinedPlayerIDs.Count == 0) {
                // For QBs the message shows when there are no bench QB IDs.
                freeAgentMessage.gameObject.SetActive(true);
                freeAgentMessage.SetParent(scrollSlotRoot);
                freeAgentMessage.SetAsLastSibling();
            }
        }

        //The slot are now setup with thumbnails, the rendered ones can be cleared out
        objectRenderer.ClearRenderedThumbnails();

        // The models are unloaded once the thumbnails are in the slots; the slots keep only the
        // textures.
        UnloadLoadedPlayers();
        loadingIndicator.gameObject.SetActive(false);

    }

    /// <summary>
    /// Does the same preparation as the loading loop for one player and returns null if loading
    /// fails; the caller must unload the model.
    /// </summary>
    private GameObject LoadAndPrepPlayerForThumbnailRender(int playerID) {

        GameObject go = PlayerFileManagement.LoadPlayer(playerID);

        if (go == null) {
            return null;
        }

        FP_PlayerAttributes attr = go.GetComponent<FP_PlayerAttributes>();
        attr.UniformID = GT_Helpers.UniformIDFromTeamID(Career.Instance.CareerTeamID);
        attr.Appearance.UpdateAppearance();

        GT_Helpers.ChangeRenderersLayer(go, "UIObjectRender");
        return go;
    }

    private List<int> FetchActiveReceiverIDs() {
        List<int> activeIDs = PlayerFileManagement.GetTeamPlayerIDs(true, false, true, "nPosition", true);
        // Removes the player being replaced, if it is listed, so it is not offered as its own
        // swap.
        activeIDs.Remove(activePlayerID);

        return activeIDs;
    }
    private List<int> FetchBenchReceiverIDs() {

        // The bench call differs from the active one in its first and last flags and in its field
        // name.
        return PlayerFileManagement.GetTeamPlayerIDs(false, false, true, "nOverall", false);
    }



    public List<Texture2D> ProcessPlayersThumbnails( List<GameObject> playerList){

        List<Texture2D> thumbs = new List<Texture2D>();

        foreach (GameObject p in playerList) {
            // Renders the players one at a time in list order, each SetRenderObject call replacing
            // the previous subject.
            thumbs.Add(ProcessPlayerThumbnail(p));
        }
        return thumbs;
    }


    public Texture2D ProcessPlayerThumbnail(GameObject player) {

        GT_Helpers.ChangeRenderersLayer(player, "UIObjectRender");
        objectRenderer.SetRenderObject(player);

        // Takes a snapshot of the renderer's current view for this player.
        Texture2D thumb = objectRenderer.TakeSnapShot();

        return thumb;
    }
    
    public void Cancel() {

        // Unset info makes the next enable stop at the loader's check until SetActivePlayerInfo is
        // called, and deactivating runs the teardown in OnDisable.
        activePlayerID = -1;
        activePanelIndex = -1;
        this.gameObject.SetActive(false);
    }

    public void CloseSwapPanel() {

    }


    public static Texture2D ColorTexture(Color color) {
        // Builds an 8 by 8 texture of one solid color; Apply uploads the pixels so the texture can
        // be drawn, and the caller owns the returned texture.
        Texture2D tex = new Texture2D(8, 8);

        Color[] block = new Color[8 * 8];
        for (int i = 0; i < block.Length; i++) {
            block[i] = color;
        }
        tex.SetPixels(block);
        tex.Apply();
        return tex;
    }


    IEnumerator RunTest() {

        List<GameObject> swapList = new List<GameObject>();

        // Loads player IDs 1 through 7, then waits two frames before taking the thumbnails.
        for (int i = 1; i < 8; i++) {
            swapList.Add(PlayerFileManagement.LoadPlayer(i));
        }

        yield return null;
        yield return null;

        List<Texture2D> textures = ProcessPlayersThumbnails(swapList);
    }





}
