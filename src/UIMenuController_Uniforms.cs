/*
 * Runs the uniform picker: it pages through uniform packs with thumbnails loaded from Resources,
 * previews a selected uniform on the player renderer, and shows lock, price and purchase state for
 * the current pack. Each enable clears the equipable list, previews the team's current uniform on
 * the first listed player, and loads pack 0. LoadPack adds a pack's uniforms to the equipable list
 * only if that pack is purchased, so the list grows as purchased packs are viewed. UpdateUI
 * recomputes every lock and button state from the purchase checks and the previewed uniform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class UIMenuController_Uniforms : MonoBehaviour {

	/// <summary>
	/// Pack count used to wrap the paging; StartOrEnable overwrites it from stored prefs,
	/// defaulting to 11.
	/// </summary>
	public int maxPacksAvailable = 13;
	/// <summary>
	/// Thumbnail slots filled per pack; thumbGrid needs at least this many children.
	/// </summary>
	private int _maxThumbsPerPack = 8;
	public Transform thumbGrid;
	
	public GameObject unlockIcon;
	public GameObject unlockButton;
	public GameObject equipButton;
	public GameObject moreUniformsIndicator;

	

	public Transform previewLockGroup;
	public TextMeshProUGUI previewText;
	public Transform previewLockIcon;

	public Transform packUnlockedMessage;
	public TextMeshProUGUI unlockAllPrice;

	public Transform IAPRoot;
	public TextMeshProUGUI packName;
	public TextMeshProUGUI packPrice;
	public GameObject  unlockAllButton;

	private int _currentPackID;
	private int _previewUniID;
	/// <summary>
	/// Uniform IDs from purchased packs viewed since the last enable; checked before Equip is
	/// offered.
	/// </summary>
	private List<int> _equipableUniforms;

	// Use this for initialization
	void Awake () {
	

	}
	
	IEnumerator Start () {
		StartOrEnable();
		yield return null;
	}

	private bool _started = false;
	void OnEnable () {
		if(_started){
			StartOrEnable();
		}
	}

	void StartOrEnable () {
		_started = true;
		//This will generate the Equipabe List
		ResetEquipableUniformsList();

		//We need to set the preview player
		SetPreviewPlayer();

		UI_PlayerRenderer playerRenderer = GetComponent<UI_PlayerRenderer>();
		playerRenderer.SetCameraPosition(UIObjectRenderer.CameraPositions.FullBody);

		ShowPanel();
		RCPrefs.SetEncryptedInt(GT_Guide2.selectUniform_Step_01Str, 1);

		maxPacksAvailable = RCPrefs.GetEncryptedInt("UniformPacksAvailable", 11);

        UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("UNIFORMS");
    }

	void OnDisable(){

	}

	// Update is called once per frame
	void Update () {
		HandleAndroidNavigation();
	}

	private void HandleAndroidNavigation(){
		if(GT_Helpers.CheckForAndroidBackKey()){
			GetComponent<Panel_Base>().HideAndShowTop("TeamManager");
		}
	}
		
	private void ShowPanel(){
		_currentPackID = 0;
		LoadPack(_currentPackID);
	}
	
	public void SetPreviewPlayer(){
		
		SetPreviewPlayer(QBID());
	}
	
	public void SetPreviewPlayer(int playerID){
		UI_PlayerRenderer playerRenderer = GetComponent<UI_PlayerRenderer>();
		playerRenderer.SetPlayer(playerID, true);
		UpdateUniformPreview(GetTeamUniID());
	}
	
	private int QBID(){
		// The first ID of the team's player list, ordered by position, becomes the preview player;
		// an empty list throws here.
		List<int> players = PlayerFileManagement.GetTeamPlayerIDs(true, true,false,"nPosition", true);
		return players[0];
	}
	
	public void UpdateUniformPreview(int uniID){

		UI_PlayerRenderer playerRenderer = GetComponent<UI_PlayerRenderer>();
		
		_previewUniID = uniID;
		playerRenderer.UpdateUniform(uniID);
		
		UpdateUI();
	
	}
	
	private void LoadPack(int packID){
		
		moreUniformsIndicator.gameObject.SetActive(false);
		// The more-uniforms indicator appears only on pack 0, and only until NextPack has stored
		// MoreUniformsSeen as 1.
		if(packID == 0){
			moreUniformsIndicator.gameObject.SetActive((RCPrefs.GetEncryptedInt("MoreUniformsSeen") == 0) ? true : false);
		}
		
		// Pack N's thumbnails are every sprite under Uniforms/UniformThumbnails/UniformPack_N;
		// only the first _maxThumbsPerPack are shown, and grid children past the sprite count are
		// hidden.
		Sprite [] uniSprites = Resources.LoadAll<Sprite>("Uniforms/UniformThumbnails/" + "UniformPack_" + packID);
		
		Transform child;
		UI_UniformThumbnail uniThumb = null;
		bool purchased = IsPackPurchased(packID);
		for(int i = 0; i < _maxThumbsPerPack; i++){
			child = thumbGrid.GetChild(i);
			
			if(i < uniSprites.Length){
				child.gameObject.SetActive(true);
				uniThumb = child.GetComponent<UI_UniformThumbnail>();

				if(uniThumb == null){
					Debug.LogError("Can't find component");
				}else{
					int uniID = UniIDFromFileName(uniSprites[i].name);
					uniThumb.SetThumbnail( uniID, uniSprites[i]);
				
					//If this pack is unlocked then we'll add these uniforms to the Equipable List
					if(purchased == true){
						AddUniformToEquipableList(uniID);
					}
					
				}//End if Null check
			}else{
				child.gameObject.SetActive(false);
			}
		}
		
		UpdateUI();
		
	}
	
	
	public void NextPack(){
		RCPrefs.SetEncryptedInt("MoreUniformsSeen", 1);
		
		// Wraps around: with maxPacksAvailable 11, pack 10 goes to 0, and in PreviousPack pack 0
		// goes to 10.
		if(_currentPackID < maxPacksAvailable - 1){
			_currentPackID++;
		}else{
			_currentPackID = 0;
		}

		LoadPack(_currentPackID);
	}
	
	public void PreviousPack(){
		if(_currentPackID > 0){
			_currentPackID--;
		}else{
			_currentPackID = maxPacksAvailable - 1;
		}
		
		LoadPack(_currentPackID);
	}
	
	public void ThumbnailSelected(int uniID){
		UpdateUniformPreview(uniID);
	}
	
	public void EquipUniform(){
    
		// Assigns the previewed uniform to the career team through its Uniform property, then
		// redraws so the preview reads Current Uniform.
		GT_Team teamObj = new GT_Team(Career.Instance.CareerTeamID);
		teamObj.Uniform = _previewUniID;

		
		UpdateUI();
		
	}
	
	public void ShowStore(){
		PanelController2.Instance.ShowPanel("Store");
	}
	
	public void UnlockAllUniformPacks(){
        InAppPurchaseController.PurchaseProduct("gt2_uniform_pack_all");
    }

	public void UnlockPackButtonPressed(){
        InAppPurchaseController.PurchaseProduct("gt2_uniform_pack_" + _currentPackID);
    }
	
	/// <summary>
	/// Three passes each set the lock icon, unlock button and unlocked message, so the last pass
	/// that applies wins: owning all packs unlocks every pack, while owning only the current pack
	/// hides the unlock button but keeps the unlock-all offer.
	/// </summary>
	private void UpdateUI(){
		packName.text = PackName(_currentPackID);

		if(IsPackPurchased(_currentPackID) ){
			UpdateLockIcon(false);
		}else{
			UpdateLockIcon(true);
		}

		if(IsPackPurchased(_currentPackID) || PurchasedAllPacks()){
			packUnlockedMessage.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(false);
			UpdateLockIcon(false);
		}else{
			packUnlockedMessage.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(true);
			UpdateLockIcon(true);
            UpdatePackPrice(_currentPackID);
        }

		if(PurchasedAllPacks()){
			unlockAllButton.SetActive(false);
			UpdateLockIcon(false);
		}else{
			unlockAllButton.SetActive(true);
			UpdatePurchaseAllPrice();
		}


        UpdatePreviewInfo();	
    }

    private void UpdatePackPrice(int packID) {
        string localizedPriceString = InAppPurchaseController.GetLocalizedPriceString("gt2_uniform_pack_" + packID);
        if(!string.IsNullOrEmpty( localizedPriceString)) {
            packPrice.text = localizedPriceString;
        }   
    }

    private void UpdatePurchaseAllPrice() {
        string localizedPriceString = InAppPurchaseController.GetLocalizedPriceString("gt2_uniform_pack_all");
        if(!string.IsNullOrEmpty( localizedPriceString) ) {
            unlockAllPrice.text = localizedPriceString;
        }
    }

	private void TurnOffIAPContainers(){
		for(int i = 0; i < IAPRoot.childCount; i++){
			if(i == 0){
				IAPRoot.GetChild(i).gameObject.SetActive(true);
			}else{
				IAPRoot.GetChild(i).gameObject.SetActive(false);
			}

		}
	}

	private void UpdateLockIcon(bool locked){
		if(locked){
			unlockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			packUnlockedMessage.gameObject.SetActive(false);
		}else{
			unlockButton.gameObject.SetActive(false);
			unlockIcon.gameObject.SetActive(false);
			packUnlockedMessage.gameObject.SetActive(true);
		}
	}
	
	private void UpdatePreviewInfo(){
		equipButton.gameObject.SetActive(false);
		previewLockGroup.gameObject.SetActive(false);
		
		// The team's own uniform shows Current Uniform with no lock. An equipable uniform, or any
		// uniform once all packs are owned, gets the Equip button. Anything else shows Locked.
		if(GetTeamUniID () == _previewUniID){
			UpdatePreviewLockedElement(true, false, "Current Uniform");
		}else if(UniformIsEquipable(_previewUniID) || PurchasedAllPacks()){
			UpdatePreviewLockedElement(false, true, "Nothing");
		}else{
			UpdatePreviewLockedElement(true,true, "Locked");

		}
	}
	
	/// <summary>
	/// isActive shows the message group and hides Equip; lockVisible controls only the lock icon
	/// inside that group.
	/// </summary>
	private void UpdatePreviewLockedElement(bool isActive, bool lockVisible , string message){
		equipButton.gameObject.SetActive(!isActive);
		previewLockGroup.gameObject.SetActive(isActive);
		
		previewLockIcon.gameObject.SetActive(lockVisible);

		previewText.gameObject.SetActive(true);
		previewText.text = message.ToUpper();
	}
	
	private string PackName(int packID){
		string packName = string.Empty;
		// IDs outside 0 to 13 give an empty name.
		switch(packID){
			case 0:
				packName = "Starter Pack";
				break;
			case 1:
				packName = "Uniform Pack #1";
				break;
			case 2:
				packName = "Uniform Pack #2";
				break;
			case 3:
				packName = "Uniform Pack #3";
				break;
			case 4:
				packName = "Uniform Pack #4";
				break;
			case 5:
				packName = "Uniform Pack #5";
				break;
			case 6:
				packName = "Uniform Pack #6";
				break;
			case 7:
				packName = "Uniform Pack #7";
				break;
			case 8:
				packName = "Uniform Pack #8";
				break;
			case 9:
				packName = "Uniform Pack #9";
				break;
			case 10:
				packName = "Uniform Pack #10";
				break;
			case 11:
				packName = "Uniform Pack #11";
				break;
			case 12:
				packName = "Uniform Pack #12";
				break;
			case 13:
				packName = "Uniform Pack #13";
				break;
				
		}

		return packName.ToUpper();
	}

    /// <summary>
    /// Pack 0 needs no purchase; any other pack checks the product ID built from its number, so
    /// pack 3 checks gt2_uniform_pack_3.
    /// </summary>
    private bool IsPackPurchased(int packID) {

        //Starter packs are always unlocked
        if(packID == 0) {
            return true;
        }
        
        if(InAppPurchaseController.HasBeenPurchased("gt2_uniform_pack_" + packID) ){
            return true;
        }

		return false;
    }

    private bool PurchasedAllPacks()
    {
        if(InAppPurchaseController.HasBeenPurchased("gt2_uniform_pack_all"))
        {
            return true;
        }

        return false;
    }
	
    /// <summary>
    /// Reloading the pack redraws thumbnails and adds newly purchased uniforms; ForceUpdateIAPUI
    /// reaches this method by broadcast.
    /// </summary>
    public void UpdateUniformUI() {
        LoadPack(_currentPackID);
    }

    public void FailedPurchase()
    {
        Debug.Log("Received Failed Purchase");
        UpdateUI();
    }

	private void ResetEquipableUniformsList(){
		if(_equipableUniforms == null){
			_equipableUniforms = new List<int>();
		}
		
		_equipableUniforms.Clear();
	}
	
	private void AddUniformToEquipableList(int uniID){
		if(!_equipableUniforms.Contains(uniID)){
			 _equipableUniforms.Add(uniID);
		}
	}
	
	private bool UniformIsEquipable(int uniID){
		if(_equipableUniforms.Contains(uniID)){
			return true;
		}
		
		return false;
	}
	
	public int GetTeamUniID(){
		GT_Team teamObj = new GT_Team(Career.Instance.CareerTeamID);
	   	return teamObj.Uniform;
	}
	
	public void SetTeamUniID(int id){
		GT_Team teamObj = new GT_Team(Career.Instance.CareerTeamID);
	   	teamObj.Uniform = id;
	}

    /// <summary>
    /// Forces the update IAPUI. UGH, was having some issues sending this message..
    /// </summary>
	public static void ForceUpdateIAPUI(){
        // Broadcasts to every component under the object named UI2; nothing happens if that object
        // is missing or no component has the method.
        GameObject gt2UI2 = GameObject.Find("UI2");
        if(gt2UI2 != null) {
            gt2UI2.BroadcastMessage("UpdateUniformUI", SendMessageOptions.DontRequireReceiver);
        }
    }
	
	/// <summary>
	/// The ID is the third underscore-separated part of the sprite name, so Uniform_A_12 gives 12.
	/// A non-numeric part logs an error and returns 0, and a name with fewer than three parts
	/// throws.
	/// </summary>
	private int UniIDFromFileName(string fileName){
		char [] delimiter = {'_'};
		string [] divides = fileName.Split(delimiter);
		
		int id;
		if (!int.TryParse(divides[2], out id)){
			Debug.LogError("Converted INT Failed");
		}
		
		return id;
	}
}
