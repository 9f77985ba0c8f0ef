/*
 * Manages player boosts and the turbo meter. Turbo power runs from 0 to 100. ActivateTurbo starts
 * TurboBoost for the ball carrier, which calls UseTurbo every frame until _turboInUse is cleared
 * by DeactivateTurbo, an empty meter, or PlayEnd. While turbo is idle and the game clock runs,
 * Update refills the meter through ReplenishTurbo, scaled by a temporary 2x or 3x multiplier that
 * expires after 30 seconds. Speed and solo-speed boosts raise attribute mods until _boostEnabled
 * is cleared. OverrideOffense and OverrideDefense keep separate 0–10 levels that are applied to
 * whole teams.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostController : MessengerEnabledBehavior {
    public enum BoostTypes {
        Speed,
        Catch,
        Overall,
        SoloSpeed
    }
    public bool TurboInUse { get { return _turboInUse; } }
    public bool turboMeterDispalyed;

    private static BoostController _instance;
    private BoostTypes _currentBoostType;
    private bool _boostEnabled;
    /// <summary>
    /// Level 0–10, starting mid-range at 5. The applied value is the level times 10, so 0–100.
    /// </summary>
    private int _offenseOverride = 5;
    private int _defenseOverride = 5;

    private float _turboPower = 100f;
    private int _turboReplenishMultipler = 1;
    private float _turboReplenishMultiplerTime;
    /// <summary>
    /// Drain per second: a full meter of 100 lasts 100 / 45 ≈ 2.2 seconds of turbo.
    /// </summary>
    private float _turboUseMultiplier = 45f;
    public bool turboDeactivated;
    bool _turboInUse;
    private UnityEngine.UI.Slider _turboBoostSlider;

    public GameObject _openTurboUpgradeButton;

    void Awake () {
        CheckAndInitSlider();
	}
	
	void Update () {

        ReplenishTurbo();
	}

    private void Start () {
		TempInit();
	}

    /// <summary>
    /// The slider is looked up at "Layout/TurboSlider" under the "TurboMeter" panel. When it is not
    /// found the field stays null, and UpdateTurboMeter retries this lookup on later calls.
    /// </summary>
    private void CheckAndInitSlider () {
        if (!_turboBoostSlider) {
            GameObject panelGameObj = PanelController2.Instance.FetchPanelGameObject("TurboMeter");
            Transform sliderT = panelGameObj.transform.Find("Layout/TurboSlider");
            if (sliderT) {
                _turboBoostSlider = sliderT.GetComponent<UnityEngine.UI.Slider>();
            }
        }
    }

    public override void OnEnable() {
        base.OnEnable();
    }

    public override void OnDisable() {
        base.OnDisable();

        // The speed-boost coroutines wait on this flag, so clearing it is what lets them reset
        // player mods.
        _boostEnabled = false;
    }

    /// <summary>
    /// With 2x active, only the 2X button is hidden and the label marks it in use. With 3x active,
    /// both buttons are hidden.
    /// </summary>
    private void TurboBoostPanelShown (GameObject go) {
        if (_turboReplenishMultipler == 2) {
            NGUITools.SetActive(GT_Helpers.FindInactiveObject(Settings.HUDRoot, "2XRegenButton"), false);
            GameObject disabled = GT_Helpers.FindInactiveObject(Settings.HUDRoot, "2XDisabledLabel");
            disabled.GetComponent<UILabel>().text = "2x Regen \n (In-Use)";

        }
        else if (_turboReplenishMultipler == 3) {
            NGUITools.SetActive(GT_Helpers.FindInactiveObject(Settings.HUDRoot, "2XRegenButton"), false);
            GameObject disabled = GT_Helpers.FindInactiveObject(Settings.HUDRoot, "2XDisabledLabel");
            disabled.GetComponent<UILabel>().text = "2x Regen";

            NGUITools.SetActive(GT_Helpers.FindInactiveObject(Settings.HUDRoot, "3XRegenButton"), false);
        }
    }

	

	private void ReactivateTurboPurshaseButton (int multiplier) {
		// The button name is built from the number, so 2 gives "2XRegenButton".
		NGUITools.SetActive(GT_Helpers.FindInactiveObject(Settings.HUDRoot, multiplier.ToString() + "XRegenButton"), true);
		if (_openTurboUpgradeButton != null) {
			_openTurboUpgradeButton.transform.Find("Label").GetComponent<UILabel>().text = "+";
		}
	}

    /// <summary>
    /// Setting the multiplier also restarts its 30-second timer, so buying again while active
    /// refreshes the duration.
    /// </summary>
    public void SetTurboRegen2X () {
        EnableTurboReplenishMultiplier(2);
        if (_openTurboUpgradeButton != null) {
            _openTurboUpgradeButton.transform.Find("Label").GetComponent<UILabel>().text = "2x";
        }
    }

    public void SetTurboRegen3X () {
        EnableTurboReplenishMultiplier(3);
        if (_openTurboUpgradeButton != null) {
            _openTurboUpgradeButton.transform.Find("Label").GetComponent<UILabel>().text = "3x";
        }
    }

	public void SetTurboMax () {
		TurboPower = 100f;
		UpdateTurboMeter();
	}

	/// <summary>
	/// Speed boosts every offensive player at once. SoloSpeed only asks InputController to pick a
	/// player; the boost itself starts in StartSoloBoost.
	/// </summary>
	public void BoostActivated () {
	    _boostEnabled = true;
		if (_currentBoostType == BoostTypes.Speed) {
			StartCoroutine(StartSpeedBoost());
		}
		
		if (_currentBoostType == BoostTypes.SoloSpeed) {
			InputController.Instance.SelectPlayer();
		}
	}

	public bool IsThisThePlayer(FP_Controller_Base player, string searchTag) {
		return true;
	}

	/// <summary>
	/// Returns true only when the current type is SoloSpeed and the transform is tagged
	/// "OffensivePlayer". The coroutine is started by name.
	/// </summary>
	public bool StartSoloBoost (Transform player) {
		if (_currentBoostType == BoostTypes.SoloSpeed) {
			if(player.transform.tag == "OffensivePlayer") { 
				StartCoroutine("SoloSpeedBoost", player.GetComponent<FP_Controller_Base>());
                return true;
            }
        }
	    return false;
    }
	
	private IEnumerator SoloSpeedBoost (FP_Controller_Base player) {
		player.PlayerHighlight(Color.blue);
		
		player.Attributes.SpeedMod = 40;
		player.Attributes.AccelerationMod = 40;
		player.Attributes.AgilityMod = 40;

	    // The mods stay at 40 until _boostEnabled is cleared, for example by PlayEnd or OnDisable.
	    while (_boostEnabled) {
	        yield return null;
	    }

        player.Attributes.SpeedMod = 0;
        player.Attributes.AccelerationMod = 0;
        player.Attributes.AgilityMod = 0;
	    
	}
	
	private IEnumerator StartSpeedBoost () {
		// The array found here is reused after the loop, so the reset reaches exactly the players
		// that were boosted.
		GameObject[] foundPlayers = GameObject.FindGameObjectsWithTag("OffensivePlayer");
		foreach (GameObject go in foundPlayers) {
			FP_Controller_Base fpByTransform = go.GetComponent<FP_Controller_Base>();
			if (fpByTransform != null) {
				fpByTransform.PlayerHighlight(Color.blue);
				FP_PlayerAttributes attrs = go.GetComponent<FP_PlayerAttributes>();
				attrs.SpeedMod = 40;
				attrs.AgilityMod = 40;
				attrs.AccelerationMod = 40;
			}
		}
		
        while (_boostEnabled) {
			yield return null;
		}

        foreach (GameObject go in foundPlayers) {
            FP_Controller_Base fpByTransform = go.GetComponent<FP_Controller_Base>();
			if (fpByTransform != null) {
                FP_PlayerAttributes attrs = go.GetComponent<FP_PlayerAttributes>();
                attrs.SpeedMod = 0;
                attrs.AgilityMod = 0;
                attrs.AccelerationMod = 0;
			}
        }
	}
	
	public int OverrideOffense (int changeAmount) {
		GameObject[] foundPlayers = GameObject.FindGameObjectsWithTag("OffensivePlayer");
		// Example: at 5, +2 gives 7 and an applied value of 70. At 5, −8 clamps to 0, so every
		// player gets 0.
		_offenseOverride = Mathf.Clamp(_offenseOverride + changeAmount, 0, 10);
		
		foreach (GameObject go in foundPlayers) {
			FP_Controller_Base fpByTransform = go.GetComponent<FP_Controller_Base>();
			if (fpByTransform != null) {
				// The highlight color follows the sign of the request, not the result, so +1 at
				// the cap of 10 still shows blue.
				if (changeAmount > 0) {
					fpByTransform.PlayerHighlight(Color.blue);
				}else {
					fpByTransform.PlayerHighlight(Color.red);
				}
				fpByTransform.Attributes.OverrideAllAttributes(_offenseOverride * 10);
			}
		}
		return _offenseOverride;
	}
	
	public int OverrideDefense (int changeAmount) {
		GameObject[] foundPlayers = GameObject.FindGameObjectsWithTag("DefensivePlayer");
		_defenseOverride = Mathf.Clamp(_defenseOverride + changeAmount, 0, 10);
		
		foreach (GameObject go in foundPlayers) {
			FP_Controller_Base fpByTransform = go.GetComponent<FP_Controller_Base>();
			if (fpByTransform != null) {
				if (changeAmount > 0) {
					fpByTransform.PlayerHighlight(Color.blue);
				}else {
					fpByTransform.PlayerHighlight(Color.red);
				}
				fpByTransform.Attributes.OverrideAllAttributes(_defenseOverride * 10);
			}
		}
		return _defenseOverride;
    }

	   
    public void ActivateTurbo() {
        if (turboDeactivated) {
            return;
        }

        // Turbo only starts when no turbo coroutine is running and someone carries the ball. The
        // flag is set before starting, so repeated presses cannot start a second coroutine.
        if (!_turboInUse && GameBallController_Base.Instance.BallCarrier != null) {
           
            _turboInUse = true;
            StartCoroutine(TurboBoost(GameBallController_Base.Instance.BallCarrier));
        }
        else {
            
        }
    }

    public void DeactivateTurbo() {
        _turboInUse = false;
    }

    private IEnumerator TurboBoost (FP_Controller_Base player) {
        // An empty meter clears the flag at once, so a later press can try again after the meter
        // refills.
        if (TurboPower < 0.1f) {
            _turboInUse = false;
            yield break;
        }

        AudioController.Play("ActivateTurbo");
        AudioController.Play("TurboLoop");
        AudioController.Play("HeartbeatLoop");

        Transform particlesT = player.transform.Find("SpeedParticles");
        TrailRenderer trail = particlesT.GetComponent<TrailRenderer>();
        trail.enabled = true;

        float boostPercentage = 1.2f;

        // Overrides are 1.2 times the player's base values; for example, a base speed of 50
        // becomes 60.
        player.Attributes.SpeedOvr = player.Attributes._attributes._speedP * boostPercentage;
        player.Attributes.AccelerationOvr = player.Attributes._attributes._accelerationP * boostPercentage;

        while (_turboInUse) {
            UseTurbo();
            yield return null;
        }

        AudioController.Stop("TurboLoop");
        AudioController.Stop("HeartbeatLoop");

        // Unity's null check catches a player destroyed during the boost, so the override reset is
        // skipped for that player.
        if (player == null) {
            yield break;
        }

        player.Attributes.SpeedOvr = 0.0f;
        player.Attributes.AccelerationOvr = 0.0f;

        Transform t = player.transform.Find("SpeedParticles");

        if (t != null) {
            TrailRenderer tr = t.GetComponent<TrailRenderer>();
            if (tr != null) {
                tr.enabled = false;
            }
        }
    }
	
	private void UseTurbo () {
        // Clamping at 0 lets the check below end the turbo loop on the frame the meter empties.
        TurboPower = Mathf.Clamp(TurboPower - (Time.deltaTime * _turboUseMultiplier), 0.0f, 100.0f);
		UpdateTurboMeter();
		if (TurboPower <= 0.0f) {
			_turboInUse = false;
		}
	}
	
	public void ReplenishTurbo () {
        // No refill while turbo is in use or the game clock is stopped. The multiplier timer also
        // pauses in these cases, because it only counts down here.
        if (_turboInUse || !Clocks.Instance.ClockRunning) {
            return;
        }
		
		// Per second: refilling from 0 to 100 takes about 33 s at 1x, 17 s at 2x and 11 s at 3x.
		float replenishValue = 3.0f;
		
		UpdateTurboReplenishMultiplerTime();
		// A frame that starts just under 100 can push power slightly past it. The next frame sets
		// it back to exactly 100.
		if (TurboPower < 100f) {
			TurboPower += (Time.deltaTime * replenishValue) * _turboReplenishMultipler;
		}
		else {
			TurboPower = 100f;
		}
        UpdateTurboMeter();
    }
	
	void UpdateTurboMeter	() {

        if (_turboBoostSlider) {
            // The slider receives one tenth of the power, so 100 power shows as 10.
            _turboBoostSlider.value = TurboPower * 0.1f;
        } else {
            CheckAndInitSlider();
        }
    }
	
	public void EnableTurboReplenishMultiplier (int multiplier) {
		_turboReplenishMultipler = multiplier;
		_turboReplenishMultiplerTime = 30.0f;
	}
	
	/// <summary>
	/// Counts down only while a 2x or 3x multiplier is active. When the timer reaches 0, the
	/// multiplier drops back to 1.
	/// </summary>
	private void UpdateTurboReplenishMultiplerTime () {
		if (_turboReplenishMultipler == 1) {
			return;
		}
		
		_turboReplenishMultiplerTime -= Time.deltaTime;
		if (_turboReplenishMultiplerTime <= 0.0f) {
			_turboReplenishMultipler = 1;
			_turboReplenishMultiplerTime = 0.0f;
		}
	}

    protected override IEnumerator GameQuit() {
        yield return null;
		StopAll();
    }

	protected override IEnumerator GameStartedFromSS () {
        SetTurboMax();
        yield return null;
    }

    /// <summary>
    /// Alternates the boost type each play: SoloSpeed becomes Speed, and any other type becomes
    /// SoloSpeed. Stopping both loop sounds here matters because the turbo coroutine only stops
    /// them when its own loop ends.
    /// </summary>
    protected override IEnumerator PlayEnd () {

        if (_currentBoostType == BoostTypes.SoloSpeed) {
            _currentBoostType = BoostTypes.Speed;
        }else {
            _currentBoostType = BoostTypes.SoloSpeed;
        }

        _turboInUse = false;
        _boostEnabled = false;
        AudioController.Stop("TurboLoop");
        AudioController.Stop("HeartbeatLoop");

        yield return null;
    }

	protected override IEnumerator PreSnapStart () {
		yield return null;
		UpdateBoostButton();
    }

	private void UpdateBoostButton () {
		if (_currentBoostType == BoostTypes.SoloSpeed) {
		
		}
	}

	/// <summary>
	/// Called from Start, so the first play uses SoloSpeed; PlayEnd then alternates it.
	/// </summary>
	private void TempInit () {
		_currentBoostType = BoostTypes.SoloSpeed;
	}

	public void DisplayTurboPanel (bool isVisible) {
        // Toggles the slider's parent object. This needs the slider to have been found first.
        _turboBoostSlider.transform.parent.gameObject.SetActive(isVisible);
	}

	public BoostTypes CurrentBoostType {
		get {
			return _currentBoostType;
		}
		set {
			_currentBoostType = value;
		}
	}

	/// <summary>
	/// Like other controller singletons, it reuses an existing "__GameplayControllers" object by
	/// name, so several controllers can share one container.
	/// </summary>
	public static BoostController Instance {
		get {
			if(!_instance) {
				BoostController[] objs = FindObjectsOfType(typeof(BoostController)) as BoostController[];
				if (objs.Length > 0) {
					_instance = objs[0];
				}
			}
			if (!_instance) {
				GameObject container = GameObject.Find("__GameplayControllers");
				if (container == null) {
					container = new GameObject();
					container.name = "__GameplayControllers";
				}
				_instance = container.AddComponent<BoostController>();
			}
			return _instance;
		}
	}
    public UnityEngine.UI.Slider TurboBoostSlider {
        get { return _turboBoostSlider; }
        set { _turboBoostSlider = value; }
    }

    public float TurboPower { get { return _turboPower; } set { _turboPower = value; } }
}
