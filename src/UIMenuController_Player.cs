/*
 * Runs a player-details panel: it spawns a 3D model of one team player under a positioner, fills
 * the name, position label and attribute meters from that player's attributes, and lets the user
 * cycle through team players and uniform numbers. Enabling the panel sets the top bar title and
 * fetches the team's player IDs, and the SelectPlayer override loads the chosen player once the
 * base coroutine finishes. Each load destroys the previous model, and disabling the panel destroys
 * the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UIMenuController_Player : UIMenuController_Base
{
    public UILabel name;
    public UILabel playerPosition;
    public UILabel uniformLabel;

    public UI_AttributeMeter2 speedMeter;
    public UI_AttributeMeter2 accelerationMeter;
    public UI_AttributeMeter2 agilityMeter;
    public UI_AttributeMeter2 awarenessMeter;
    public UI_AttributeMeter2 breakTackleMeter;
    public UI_AttributeMeter2 jumpMeter;
    public UI_AttributeMeter2 flexMeter;

    public UI_StatsWheel2 statsWheel;

    public Transform playerPositioner;

    private FP_Controller_Base activePlayer;

    /// <summary>
    /// Team player IDs in browsing order; NextPlayer and PreviousPlayer wrap around both ends.
    /// </summary>
    List<int> _availablePlayers;

    /// <summary>
    /// Kept across player changes, held within 1..21, and applied to every newly loaded player.
    /// </summary>
    private int uniformNumber = 1;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        UIMenuController_TopMenuBar2.FindAndSetMenuBarTitle("PLAYER DETAILS");
        InitializePanel();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (activePlayer != null)
            Destroy(activePlayer.gameObject);
    }

    IEnumerator DelayFunction(string function, float delayTime)
    {
        yield return null;
    }

    public void InitializePanel()
    {
        RetrieveAvailblePlayers();
        // delayLoad only waits a frame, so the panel shows no player until SelectPlayer or a
        // Next/Previous call loads one.
        StartCoroutine(delayLoad());
    }

    protected override IEnumerator SelectPlayer(int playerID, int upgradeType)
    {
        yield return base.SelectPlayer(playerID, upgradeType);
        LoadPlayer(playerID);
    }

    IEnumerator delayLoad()
    {
        yield return null;
    }

    void RetrieveAvailblePlayers() { _availablePlayers = PlayerFileManagement.GetTeamPlayerIDs(); }

    public void LoadPlayer(int playerID)
    {
        if (activePlayer != null)
            Destroy(activePlayer.gameObject);

        GameObject player = PlayerFileManagement.LoadPlayer(playerID);

        activePlayer = player.GetComponent<FP_Controller_Base>();

        player.transform.position = this.transform.position;

        GT_Helpers.MoveToLayer(player.transform, 10);

        // Colliders, including those on inactive children, are turned off so the preview model
        // takes no part in physics.
        Collider[] cols = player.transform.GetComponentsInChildren<Collider>(true);
        foreach (Collider c in cols)
        {
            c.enabled = false;
        }

        // Parenting and then zeroing the local position centers the model on playerPositioner,
        // turned 180 degrees about Y and scaled up uniformly.
        player.transform.parent = playerPositioner;
        player.transform.localPosition = Vector3.zero;
        player.transform.localRotation = Quaternion.Euler(0, 180, 0);
        player.transform.localScale = new Vector3(438.4f, 438.4f, 438.4f);

        UpdateMetersAndLabels();
        // Reapplies the current uniform number, so a newly loaded player wears the same uniform as
        // the one before.
        activePlayer.Attributes.ChangeUniform(uniformNumber);
        uniformLabel.text = "Uni-" + uniformNumber.ToString();
    }

    void NextPlayer()
    {
        int currPlayerID;

        // With no model loaded, the first ID is the starting point, so the first Next call lands
        // on the second player, or on the first again when the list holds only one.
        if (activePlayer == null)
        {
            if (_availablePlayers.Count > 0)
            {
                currPlayerID = _availablePlayers[0];
            }
            else
                return;
        }
        else
            currPlayerID = activePlayer.Attributes.PlayerID;

        // An ID missing from the list gives IndexOf -1, which increments to 0 and restarts
        // browsing at the first player.
        int index = _availablePlayers.IndexOf(currPlayerID);

        index++;

        // With 3 players, index 2 advances to 3 and wraps to 0.
        if (index == _availablePlayers.Count)
            index = 0;

        LoadPlayer(_availablePlayers[index]);
    }

    void PreviousPlayer()
    {
        int currPlayerID;

        if (activePlayer == null)
        {
            if (_availablePlayers.Count > 0)
            {
                currPlayerID = _availablePlayers[0];
            }
            else
                return;
        }
        else
            currPlayerID = activePlayer.Attributes.PlayerID;

        int index = _availablePlayers.IndexOf(currPlayerID);

        index--;

        // Wraps before the first entry; an ID missing from the list (-1 becomes -2) also lands on
        // the last player.
        if (index < 0)
            index = _availablePlayers.Count - 1;

        LoadPlayer(_availablePlayers[index]);
    }

    void UpdateMetersAndLabels()
    {
        if (activePlayer == null)
            return;

        FP_PlayerAttributes PA = activePlayer.Attributes;

        name.text = PA.FirstName.ToUpper() + " " + PA.LastName.ToUpper();


        speedMeter.SetMeters(PA.Speed, PA.SpeedP, 0, true);
        // Each value label shows the P attribute divided by ten and floored, e.g. SpeedP 87
        // displays 8.
        speedMeter.meterValueLabel.text = Mathf.Floor(PA.SpeedP * .1f).ToString(); ;

        accelerationMeter.SetMeters(PA.Acceleration, PA.AccelerationP, 0, true);
        accelerationMeter.meterValueLabel.text = Mathf.Floor(PA.AccelerationP * .1f).ToString(); ;

        agilityMeter.SetMeters(PA.Agility, PA.AgilityP, 0, true);
        agilityMeter.meterValueLabel.text = Mathf.Floor(PA.AgilityP * .1f).ToString(); ;

        awarenessMeter.SetMeters(PA.Awareness, PA.AwarenessP, 0, true);
        awarenessMeter.meterValueLabel.text = Mathf.Floor(PA.AwarenessP * .1f).ToString(); ;

        breakTackleMeter.SetMeters(PA.Strength, PA.StrengthP, 0, true);
        breakTackleMeter.meterValueLabel.text = Mathf.Floor(PA.StrengthP * .1f).ToString(); ;

        jumpMeter.SetMeters(PA.Jump, PA.JumpP, 0, true);
        jumpMeter.meterValueLabel.text = Mathf.Floor(PA.JumpP * .1f).ToString(); ;

        // The position label and flex meter are set only for these receiver, QB and defender
        // groups; any other position leaves whatever the previous player set.
        if (PA.Position == FP_PlayerAttributes.Positions.Receiver1 || PA.Position == FP_PlayerAttributes.Positions.Receiver2 || PA.Position == FP_PlayerAttributes.Positions.Receiver3)
        {
            playerPosition.text = "RECEIVER";
            flexMeter.SetMeters(PA.Catch, PA.CatchP, 0, true);
            flexMeter.meterValueLabel.text = Mathf.Floor(PA.CatchP * .1f).ToString(); ;
            flexMeter.meterLabel.text = "CATCH";
        }


        if (PA.Position == FP_PlayerAttributes.Positions.QB)
        {
            playerPosition.text = "QUARTERBACK";
            flexMeter.SetMeters(PA.ThrowPower, PA.ThrowPowerP, 0, true);
            flexMeter.meterValueLabel.text = Mathf.Floor(PA.ThrowPowerP * .1f).ToString(); ;
            flexMeter.meterLabel.text = "THROW POWER";
        }

        if (PA.Position == FP_PlayerAttributes.Positions.DB1 || PA.Position == FP_PlayerAttributes.Positions.DB2 || PA.Position == FP_PlayerAttributes.Positions.DB3 || PA.Position == FP_PlayerAttributes.Positions.LB)
        {
            playerPosition.text = "DEFENDER";
            flexMeter.SetMeters(PA.Tackle, PA.TackleP, 0, true);
            flexMeter.meterValueLabel.text = Mathf.Floor(PA.TackleP * .1f).ToString(); ;
            flexMeter.meterLabel.text = "TACKLE";
        }

        if (statsWheel != null)
            statsWheel.SetStatsWheelValue((int)PA.Overall, true);

    }

    void NextUniform()
    {
        uniformNumber++;
        // Uniform numbers cycle 1..21: 21 advances to 1, and PreviousUniform takes 1 back to 21.
        if (uniformNumber > 21)
            uniformNumber = 1;

        // Requires a loaded player, since activePlayer is used here without a null check.
        activePlayer.Attributes.ChangeUniform(uniformNumber);
        uniformLabel.text = "Uni-" + uniformNumber.ToString();
    }

    void PreviousUniform()
    {
        uniformNumber--;
        if (uniformNumber < 1)
            uniformNumber = 21;

        activePlayer.Attributes.ChangeUniform(uniformNumber);
        uniformLabel.text = "Uni-" + uniformNumber.ToString();
    }
}
