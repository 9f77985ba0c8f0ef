/*
 * Binds a set of UISliders to the attributes of one player, chosen by playerType from the offense
 * or defense team singletons. OnEnable picks the player and starts a coroutine that, one frame
 * later, copies the attributes into the sliders, hands them to the name plate controller, and
 * marks the values loaded. The slider callbacks write the values back and refresh the meters. The
 * last slider maps to Catch or ThrowPower depending on position.
 */
using UnityEngine;
using System.Collections;

public class BalanceOverrides : MonoBehaviour {
    /// <summary>
    /// Order matters: the "&gt;= WRX" checks treat every value after QB, including LB and all DBs,
    /// as catch-based. None matches neither branch.
    /// </summary>
    public enum PlayerTypes
    {
        None,
        QB,
        WRX,
        WRY,
        WRZ,
        LB,
        DBX,
        DBY,
        DBZ,
        };

    public PlayerTypes playerType;
    FP_Controller_Base player;
    
    public UISlider speed;
    public UISlider accel;
    public UISlider agility;
    public UISlider awarness;
    public UISlider jump;
    public UISlider breakTackle;
    public UISlider overall;
    public UISlider flex;
    

    UI_NamePlateController _namePlateController;

    /// <summary>
    /// Stays false until the coroutine finishes, so OnSliderChange ignores the slider writes made
    /// while loading.
    /// </summary>
    bool playerValuesLoaded;
	void Start () {
	}
    void OnEnable()
    {
        // Reset on every enable so the callbacks stay inert until the values are reloaded for the
        // newly chosen player.
        playerValuesLoaded = false;
        _namePlateController = FindObjectOfType(typeof(UI_NamePlateController)) as UI_NamePlateController;
        
        AssignPlayer();
        StartCoroutine(GetInitialPlayerValues());
        
        
        
    }

    void OnDisable()
    {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Sets five attributes from one slider, e.g. 0.75 gives 75 each. It leaves Strength untouched
    /// and does not wait for playerValuesLoaded.
    /// </summary>
    public void OverallChange()
    {
        if (player == null)
            return;
        
        player.Attributes.Speed = overall.sliderValue * 100;
        player.Attributes.Acceleration = overall.sliderValue * 100;
        player.Attributes.Agility = overall.sliderValue * 100;
        player.Attributes.Awareness = overall.sliderValue * 100;
        player.Attributes.Jump = overall.sliderValue * 100;

        if (playerType >= PlayerTypes.WRX)
        {
            player.Attributes.Catch = overall.sliderValue * 100;
        }
        else if (playerType == PlayerTypes.QB)
        {
            player.Attributes.ThrowPower = overall.sliderValue * 100;
        }

        _namePlateController.RefreshMeters();
    }

    public void OnSliderChange()
    {
        // Without the loaded check, the slider assignments in GetInitialPlayerValues would write
        // half-loaded values back into the attributes.
        if (player == null || !playerValuesLoaded)
            return;
        player.Attributes.Speed = speed.sliderValue * 100;
        player.Attributes.Acceleration = accel.sliderValue * 100;
        player.Attributes.Agility = agility.sliderValue * 100;
        player.Attributes.Awareness = awarness.sliderValue * 100;
        player.Attributes.Jump = jump.sliderValue * 100;
        player.Attributes.Strength = breakTackle.sliderValue * 100;

        if (playerType >= PlayerTypes.WRX)
        {
            player.Attributes.Catch = flex.sliderValue * 100;
        }
        else if (playerType == PlayerTypes.QB)
        {
            player.Attributes.ThrowPower = flex.sliderValue * 100;
        }

        _namePlateController.RefreshMeters();
    }

    IEnumerator GetInitialPlayerValues()
    {
        // Waits one frame before reading, so the values used are those present at that point. With
        // no player assigned it stops, and playerValuesLoaded stays false.
        yield return null;
        if (player == null)
            yield break;
        // Attributes run from 0 to 100 and sliders from 0 to 1, e.g. Speed 80 becomes 0.8.
        speed.sliderValue = player.Attributes.Speed * 0.01f;
        accel.sliderValue = player.Attributes.Acceleration * 0.01f;
        agility.sliderValue = player.Attributes.Agility * 0.01f;
        awarness.sliderValue = player.Attributes.Awareness * 0.01f;
        jump.sliderValue = player.Attributes.Jump * 0.01f;
        breakTackle.sliderValue = player.Attributes.Strength * 0.01f;

        if (playerType >= PlayerTypes.WRX)
        {
            flex.sliderValue = player.Attributes.Catch * 0.01f;
        }
        else if (playerType == PlayerTypes.QB)
        {
            flex.sliderValue = player.Attributes.ThrowPower * 0.01f;
        }

        _namePlateController.player = player.Attributes;
        _namePlateController.RefreshMeters();
        // Set last, after all slider assignments, to close the loading window.
        playerValuesLoaded = true;
    }

    /// <summary>
    /// If the team slot is empty or the type is None, player keeps its previous value, which is
    /// null on the first enable.
    /// </summary>
    void AssignPlayer()
    {
        switch (playerType)
        {
            case PlayerTypes.QB:
                if (Team_Offense.Instance.QB != null)
                {
                    player = Team_Offense.Instance.QB;
                }
                break;

            case PlayerTypes.WRX:
                if (Team_Offense.Instance.X_Receiver != null)
                {
                    player = Team_Offense.Instance.X_Receiver;
                }
                break;

            case PlayerTypes.WRY:
                if (Team_Offense.Instance.Y_Receiver != null)
                {
                    player = Team_Offense.Instance.Y_Receiver;
                }
                break;

            case PlayerTypes.WRZ:
                if (Team_Offense.Instance.Z_Receiver != null)
                {
                    player = Team_Offense.Instance.Z_Receiver;
                }
                break;

            case PlayerTypes.DBX:
                if (Team_Defense.Instance.X_DB != null)
                {
                    player = Team_Defense.Instance.X_DB;
                }
                break;

            case PlayerTypes.DBY:
                if (Team_Defense.Instance.Y_DB != null)
                {
                    player = Team_Defense.Instance.Y_DB;
                }
                break;

            case PlayerTypes.DBZ:
                if (Team_Defense.Instance.Z_DB != null)
                {
                    player = Team_Defense.Instance.Z_DB;
                }
                break;
            case PlayerTypes.LB:
                if (Team_Defense.Instance.LB != null)
                {
                    player = Team_Defense.Instance.LB;
                }
                break;
        }
    }
}
