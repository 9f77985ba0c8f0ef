/*
 * Drives Everyplay replay recording from game-flow messages. On pre-snap start it waits 0.25 s,
 * then starts recording, with the face cam if that pref is on and permission is granted, and
 * snapshots game state into _metaData. Stopping the recording sends that snapshot.
 * IsReplayAvailable is cleared when a game starts and set at play end while Everyplay is active.
 * RCPrefs flags and device support gate every start, stop and active check.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class GT_EveryplayController : MessengerEnabledBehavior
{
	/*
		This class needs to do a few things:
		Turn on recording (and remind us to conditionally turn off dat aggregation),
		Turn Off recording
		Leave the loop looping.
	*/
	
	#region PropertiesMemberVariables
	private static GT_EveryplayController _instance;

	/// <summary>
	/// Keeps EveryplayLoop running; GameEndedFromSS clears it so the loop exits and does its final
	/// stop.
	/// </summary>
	bool _testEveryplayLoop = false;
    
	/// <summary>
	/// Once this is true, PlayEnd returns early and skips the base handler until GameStartedFromSS
	/// clears it again.
	/// </summary>
	protected bool _isReplayAvailable;
    
	Dictionary<string,object> _metaData;
	#endregion
	
	#region PropertiesPublicGetSet
    public bool IsReplayAvailable
    {
        get { return _isReplayAvailable; }
        set { _isReplayAvailable = value; }
    }
	#endregion
	
	#region LifeCylceMethods
	// Use this for initialization
	void Start ()
	{
		IsReplayAvailable = false;
    }
	#endregion
	
	#region OverRidenVirtualMethods
    protected override IEnumerator GameStartedFromSS()
    {
        IsReplayAvailable = false;

        yield return base.GameStartedFromSS();
    }

    protected override IEnumerator GameEndedFromSS()
    {
		_testEveryplayLoop = false;
		
		yield return base.GameEndedFromSS();
    }

    protected override IEnumerator PreSnapStart()
    {
        // The recording starts a quarter second after the pre-snap message arrives.
        float delayTime = .25f;

        yield return new WaitForSeconds(delayTime);
        StartEveryplayRecording();

        yield return base.PlaySelection();
    }
	
	protected override IEnumerator PlayEnd()
	{
		if( IsReplayAvailable )
		{
            yield break;
		}
		
		if( IsEveryplayActive() )
		{
			IsReplayAvailable = true;
		}
        yield return base.PlayEnd();
	}
	#endregion
	
	#region NonOverRidenVirtualMethods
	
	/// <summary>
	/// Toggles recording every half second, on for 0.5 s and then off for 0.5 s, for as long as
	/// _testEveryplayLoop stays true.
	/// </summary>
	private IEnumerator EveryplayLoop()
	{
		_testEveryplayLoop = true;
		
		while( _testEveryplayLoop )
		{
			yield return new WaitForSeconds( .5f );
			StartEveryplayRecording();
			yield return new WaitForSeconds( .5f );
			StopEveryplayRecording();
		}
		
		StopEveryplayRecording();
		yield return null;
	}
    
    void StartEveryplayRecording()
    {
        if (IsEveryplayActive() == false)
        {
            return;
        }
		
        // The face cam needs both the pref set to 1 and recording permission already granted; if
        // either is missing, only the screen is recorded.
        if( RCPrefs.GetEncryptedInt("EnableReplayFacecam") == 1 && Everyplay.FaceCamIsRecordingPermissionGranted() )
        {
			Everyplay.FaceCamStartSession();
			Debug.Log("Face Cam Recoring Started");
		}
		
        Everyplay.StartRecording();

        // The metadata is captured at the start of the recording and is only pushed to Everyplay
        // later, by StopEveryplayRecording.
        AddPreSnapMetaDataToEveryplay();
    }
	
	public static void StopEveryplayRecording()
	{
		if( IsEveryplayActive() == false )
		{
			return;
		}
		
		// The face cam session is stopped on its own check, so it ends even when no screen
		// recording is running.
		if( Everyplay.FaceCamIsSessionRunning() )
		{
		   	Everyplay.FaceCamStopSession();
			Debug.Log("Face Cam Recoring Stopped");
		}
		
		if( Everyplay.IsRecording() )
        {
            Everyplay.StopRecording();
            // This static method reaches the metadata through Instance, which creates a controller
            // object if none is found.
            Instance.SendMetadataToEveryplay();
        }
	}
    
    public static void ShowEveryplayFromMainMenu()
    {
        Everyplay.ShowWithPath("/feed/game");
    }

	public static bool IsEveryplayActive()
	{
        if (RCPrefs.GetEncryptedInt("DisableReplaysRemotely") == 1)
        {
            return false;
        }
        // IsEveryplayAvailable skips this local check, so it can return true while this method
        // returns false.
        if( RCPrefs.GetEncryptedInt("DisableReplaysLocally") == 1 )
        {
            return false;
        }
        if( DoesEveryplayRunOnDevice() == false )
        {
            return false;
        }
        return true;
    }

    public static bool IsEveryplayAvailable()
    {
        if (DoesEveryplayRunOnDevice() == false)
        {
            return false;
        }
        if (RCPrefs.GetEncryptedInt("DisableReplaysRemotely") == 1)
        {
            return false;
        }
        return true;
    }

    public static bool IsFaceCamAvailable()
    {
        if (IsEveryplayAvailable() == false)
        {
            return false;
        }
        if (RCPrefs.GetEncryptedInt("DisableReplayFaceCamRemotely") == 1)
        {
            return false;
        }

        return Everyplay.FaceCamIsVideoRecordingSupported();
    }
	
	public static void ShowLastRecording()
	{
		Everyplay.PlayLastRecording();
	}	

    
    public void AddPreSnapMetaDataToEveryplay()
    {
        _metaData = new Dictionary<string, object>();

        _metaData.Add("team_name", Team_Offense.Instance.TeamName);
        _metaData.Add("down", DownAndDistanceController.Instance.Down);
        _metaData.Add("distance", DownAndDistanceController.Instance.Distance);
        // The "#.##" format keeps at most two decimals and no leading zero: 123.456 becomes
        // "123.46" and 0.5 becomes ".5".
        _metaData.Add("time", Clocks.Instance.GameTime.ToString("#.##") );
        _metaData.Add("career_level", Career.Instance.CareerLevel);
        _metaData.Add("player_score", ScoreKeeper_Base.Instance.CurrentScore);
        _metaData.Add("cpu_score", ScoreKeeper_Base.Instance.ScoreToBeat);
        _metaData.Add("offense_rating", GT_Team.TeamOverall(Team_Offense.Instance.teamID));
        _metaData.Add("defense_rating", GT_Team.TeamOverall(Team_Defense.Instance.teamID));
    }

    public void SendMetadataToEveryplay()
    {
        // _metaData stays null until AddPreSnapMetaDataToEveryplay has run at least once.
        if (_metaData == null)
        {
            Debug.Log("MetaData is Empty");
            return;
        }
        Debug.Log("Setting The META DATA As We Stop Everyplay!!!!");
        Everyplay.SetMetadata(_metaData);
    }
    
    public static void AddPostSnapMetaDataToEveryplay()
    {
    }
	
	#endregion
	
	public static bool DoesEveryplayRunOnDevice()
	{
        // Inside the editor this always reports true, before the plugin's support check is
        // reached.
        if (Application.isEditor)
        {
            return true;
        }
        
		if( Everyplay.IsSupported() == false )
		{
			return false;
		}
		
		return true;
	}

	#region PropertiesSingleton
    public static GT_EveryplayController Instance
    {
        get
        {
            // Reuses the first active controller found; if there is none, it creates a new object
            // named "__GameplayControllers" that holds the component.
            if (!_instance)
            {
                // First we try to find any active instances of this, in the event that there
                // are any active instances, we pull one of them and set it to our _instance
                GT_EveryplayController[] managers = FindObjectsOfType(typeof(GT_EveryplayController)) as GT_EveryplayController[];

                if (managers.Length > 0)
                {
                    _instance = managers[0];
                }
            }
            if (_instance == null) // If our instance is stil null, then we add it to the scene manually.
            {
                GameObject gameManagerControllerParent = new GameObject();
                _instance = gameManagerControllerParent.AddComponent<GT_EveryplayController>();
                gameManagerControllerParent.name = ("__GameplayControllers");
            }

            return _instance;
        }
    }
	#endregion
}
