/*
 * Fills one entry of a scrolling player list with a name, a level line, a thumbnail, a lock icon
 * and a background color, and reports a click by sending ScrollPlayerSelected with its playerID up
 * the hierarchy. The attributes overload works out from the sale status and the career level
 * whether the player is locked. It stores the resulting mode as initialSlotMode, so
 * SetSlotDisplayMode(None) can return to it later.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UI_ScrollPlayerSlot : MonoBehaviour {

    public TextMeshProUGUI nameTMP;
    public TextMeshProUGUI playerLevelTMP;
    public TextMeshProUGUI playerPositionTMP;

    public RawImage playerImage;

    public int playerID;

    public Image playerLockedImage;

    public enum SlotDisplayModes {
        Normal,
        Locked,
        Highlighted,
        None
    }

    public SlotDisplayModes initialSlotMode;

    public FP_PlayerAttributes.Positions playerPosition;

    public Color normalColor;
    public Color highlightedColor;
    public Color lockedColor;

    public void SetTexture(Texture playerIconTex) {
        playerImage.texture = playerIconTex;
    }

    public void PlayerButtonSelected() {
        // SendMessageUpwards calls ScrollPlayerSelected on this object and its parents, passing
        // the stored playerID.
        SendMessageUpwards("ScrollPlayerSelected", playerID);
    }


    /// <summary>
    /// Leaves initialSlotMode and the background color unchanged; only the lock icon follows
    /// isLocked.
    /// </summary>
    public void SetSlotData(int playerID, string name, int playerLevel, bool isLocked = false) {

        nameTMP.text = name;
        playerLevelTMP.text = playerLevel.ToString();
        this.playerID = playerID;
        SetPlayerLocked(isLocked);
    }

    public void SetSlotData(FP_PlayerAttributes attr) {

        this.playerID = attr.PlayerID;

        // Rich-text level line; for example, Overall 72 gives Lvl and a white 72 at size +8, and
        // an unlocked receiver then gets WR appended.
        string levelTMP = "Lvl <size=+8> <color=white>" + attr.Overall + " </color></size>";

        //Unlock handling
        int minLevelAvailForSale = attr._attributes._minAvailForSale;
        bool isLocked = false;
        // Locked only when the player is for sale and needs a higher level than the career has,
        // e.g. a minimum of 10 against career level 5; 10 against 10 stays unlocked.
        if (attr._attributes._status == (byte)FP_PlayerAttributes.PlayerTeamStatus.ForSale && minLevelAvailForSale > Career.Instance.CareerLevel) {
            isLocked = true;
        }
        playerPosition = attr.Position;
        // Every position other than QB is labelled WR.
        string posString = attr.Position == FP_PlayerAttributes.Positions.QB ? "QB" : "WR";

        if (isLocked) {
            // A locked slot replaces the level line with the unlock level, e.g. Unlock QB at Lvl
            // 10.
            levelTMP = "Unlock " + posString + " at Lvl <size=+8><color=white> " + minLevelAvailForSale.ToString() + "</color></size>";
            initialSlotMode = SlotDisplayModes.Locked;
        }
        else {
            initialSlotMode = SlotDisplayModes.Normal;
            levelTMP += posString;
        }

        SetSlotDisplayMode(initialSlotMode);
        SetPlayerLocked(isLocked);

        nameTMP.text = attr.FirstName + " " + attr.LastName;
        playerLevelTMP.text = levelTMP;
    }

    public void SetSlotThumbnail(Texture2D thumbnail) {
        playerImage.texture = thumbnail;
    }

    public void SetPlayerLocked(bool isLocked) {

        if (playerLockedImage) {
            playerLockedImage.gameObject.SetActive(isLocked);
        }
    }

    public void SetSlotDisplayMode(SlotDisplayModes mode) {

        // None means no override, so the slot falls back to the mode set by its last
        // SetSlotData(attr) call or to the Inspector value.
        if (mode == SlotDisplayModes.None) {
            mode = initialSlotMode;
        }
        Color modeColor = normalColor;
        if (mode == SlotDisplayModes.Highlighted) {
            modeColor = highlightedColor;
        }
        else if (mode == SlotDisplayModes.Locked) {
            modeColor = lockedColor;
        }

        // Needs an Image on the same object; the chosen color tints that Image.
        GetComponent<Image>().color = modeColor;
    }




}
