/*
 * Holds the offensive side: a quarterback and up to three receivers. LoadTeam fills them from the
 * database or from inspector prefabs spawned from the "PlayerSpawnPool" pool. Each loaded player
 * is recorded in playerList, parented under the gameplay controller's root object, and given the
 * team uniform. ClearTeam unloads everything in playerList. Instance finds the scene's component
 * or creates one, and the component listens for gameplay events only while enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Team_Offense : Team_Base {

    private static Team_Offense _instance;

    /// <summary>
    /// The prefab fields are read only when loading from the inspector; the four fields below hold
    /// the players actually in play.
    /// </summary>
    public FP_Controller_Base QB_Prefab;
    public FP_Controller_Base X_Receiver_Prefab;
    public FP_Controller_Base Y_Receiver_Prefab;
    public FP_Controller_Base Z_Receiver_Prefab;

    public FP_Controller_Base QB;
    public FP_Controller_Base X_Receiver;
    public FP_Controller_Base Y_Receiver;
    public FP_Controller_Base Z_Receiver;

    /// <summary>
    /// Set through CurrentPlay or SetPlay(OffensivePlay); the overload taking a play type leaves it
    /// unchanged.
    /// </summary>
    private OffensivePlay _currentOffPlay;

    public bool loadTeamFromInspector;
    /// <summary>
    /// Receiver count maps to roles as follows: above 0 loads X, above 1 loads Z, above 2 loads Y,
    /// so a value of 2 loads X and Z but no Y.
    /// </summary>
    public int NumReceivers = 3;
    public bool QBActive = true;

    //returns the current offensive play
    public OffensivePlay CurrentPlay
    {
        get { return _currentOffPlay; }
        set { _currentOffPlay = value; }
    }

    public override IEnumerator Start()
    {
        // Start replaces playerList with an empty list, then waits one frame before setting up
        // assignments.
        playerList = new List<GameObject>();
        yield return null;
        InitPlayerAssignments();
    }

    void Awake()
    {
    }

    public override void OnEnable()
    {
        Team_Offense[] teams = FindObjectsOfType(typeof(Team_Offense)) as Team_Offense[];
        // A duplicate still subscribes below; its Destroy takes effect at the end of the frame,
        // when OnDisable removes that subscription again.
        if (teams.Length > 1)
        {
            Destroy(gameObject);
        }
        EnableEventSubscriptions();
    }

    public override void OnDisable()
    {
        DisableEventSubscriptions();
    }

    protected override void EnableEventSubscriptions()
    {
        // Matched by the removal in DisableEventSubscriptions, so each enable and disable pair
        // leaves one subscription at most.
        Messenger.GameplayEventOccurred += HandleGameplayEventOccurred;
    }

    protected override void DisableEventSubscriptions()
    {
        Messenger.GameplayEventOccurred -= HandleGameplayEventOccurred;
    }

    public override void SetPlayAndPositions()
    {
        // Players are lined up before plays are assigned.
        Assignments.LineUp();
        Assignments.AssignPlays();
    }

    public void SetPlay(OffensivePlay offensivePlay)
    {
        _currentOffPlay = offensivePlay;
    }

    public void SetPlay(OffensivePlaybook.OffensivePlays playType)
    {
    }

    public override void LoadTeam()
    {
        if (loadTeamFromInspector)
            LoadTeamFromInspector();
        else
            LoadTeamFromDB();
    }

    protected override void LoadTeamFromDB()
    {
        // The previous players are returned and the roles emptied first, so lists and objects
        // don't pile up across loads and a role that is not loaded again stays empty.
        ClearTeam();
        QB = X_Receiver = Y_Receiver = Z_Receiver = null;

        GameObject playerObject;
        GT_Game activeGame = SceneScript_Base.Instance.ActiveGame;
        GT_Team team = new GT_Team();
        // The team comes from the active game, and its ID is also stored in teamID.
        team.TeamID = GameplayFileManagement.GetOffensiveTeam(activeGame);
        teamID = team.TeamID;

        // A QB is loaded only when QBActive is set; otherwise the role stays null after the reset
        // above.
        if (QBActive)
        {
            playerObject = PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.QB, team.TeamID);
            QB = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "QB";
            playerList.Add(QB.gameObject);
        }

        if (NumReceivers > 0)
        {
            playerObject = PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.Receiver1, team.TeamID);
            X_Receiver = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "X_Receiver";
            playerList.Add(X_Receiver.gameObject);
        }

        if (NumReceivers > 2)
        {
            playerObject = PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.Receiver2, team.TeamID);
            Y_Receiver = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "Y_Receiver";
            playerList.Add(Y_Receiver.gameObject);
        }

        if (NumReceivers > 1)
        {
            playerObject = PlayerFileManagement.LoadPositionFromTeam(FP_PlayerAttributes.Positions.Receiver3, team.TeamID);
            // A missing third receiver is logged with the team ID and leaves Z_Receiver null
            // rather than being added to the list.
            if (playerObject == null)
            {
                Debug.Log("Team Id : " + team.TeamID.ToString());
            }
            else
            {
                Z_Receiver = playerObject.GetComponent<FP_Controller_Base>();
                playerObject.name = "Z_Receiver";
                playerList.Add(Z_Receiver.gameObject);
            }
        }

        // Uniforms are applied after loading, so only the roles that were filled get the team
        // uniform.
        ChangeUniforms(team.Uniform);
        _teamName = team.TeamName;

        foreach (GameObject player in playerList)
        {
            // Every player in the list, old or new, is moved under the gameplay root object.
            player.transform.parent = GameplayController_Base.Instance.InstantiatedObjectsRoot.transform;
        }
    }

    protected override void LoadTeamFromInspector()
    {
        // As from the database, the previous players are returned first.
        ClearTeam();
        GameObject playerObject;
        string poolName = "PlayerSpawnPool";

        // Unlike the receivers below, QB keeps its previous reference when this branch is skipped.
        if (QB_Prefab != null && QBActive)
        {
            playerObject = PoolManager.Pools[poolName].Spawn(QB_Prefab.transform).gameObject;
            QB = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "QB";
            playerList.Add(QB.gameObject);
        }

        if (X_Receiver_Prefab != null && NumReceivers > 0)
        {
            playerObject = PoolManager.Pools[poolName].Spawn(X_Receiver_Prefab.transform).gameObject;
            X_Receiver = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "X_Receiver";
            playerList.Add(X_Receiver.gameObject);
        }
        else
        {
            X_Receiver = null;
        }

        if (Y_Receiver_Prefab != null && NumReceivers > 2)
        {
            playerObject = PoolManager.Pools[poolName].Spawn(Y_Receiver_Prefab.transform).gameObject;
            Y_Receiver = playerObject.GetComponent<FP_Controller_Base>();
            playerObject.name = "Y_Receiver";
            playerList.Add(Y_Receiver.gameObject);
        }
        else
        {
            Y_Receiver = null;
        }

        if (Z_Receiver_Prefab != null && NumReceivers > 1)
        {
            playerObject = PoolManager.Pools[poolName].Spawn(Z_Receiver_Prefab.transform).gameObject;
            Z_Receiver = playerObject.GetComponent<FP_Controller_Base>();
            playerList.Add(Z_Receiver.gameObject);
            playerObject.name = "Z_Receiver";
        }
        else
        {
            Z_Receiver = null;
        }

        // Inspector teams always get this fixed uniform ID and a fixed name.
        ChangeUniforms(4);
        _teamName = "INSPECTOR OFF";

        foreach (GameObject player in playerList)
        {
            player.transform.parent = GameplayController_Base.Instance.InstantiatedObjectsRoot.transform;
        }
    }

    public virtual void AssignPlayerFromExternalSource(FP_Controller_Base player, FP_PlayerAttributes.Positions position)
    {
        // The player is added to the list first, so a position outside the four roles is still
        // listed but fills no role.
        playerList.Add(player.gameObject);

        if (position == FP_PlayerAttributes.Positions.QB)
        {
            QB = player;
            return;
        }
        if (position == FP_PlayerAttributes.Positions.Receiver1)
        {
            X_Receiver = player;
            return;
        }
        if (position == FP_PlayerAttributes.Positions.Receiver2)
        {
            Y_Receiver = player;
            return;
        }
        if (position == FP_PlayerAttributes.Positions.Receiver3)
        {
            Z_Receiver = player;
            return;
        }
    }

    public override void ChangeUniforms(int uniformID)
    {
        if (X_Receiver != null)
            X_Receiver.Attributes.ChangeUniform(uniformID);
        if (Y_Receiver != null)
            Y_Receiver.Attributes.ChangeUniform(uniformID);
        if (Z_Receiver != null)
            Z_Receiver.Attributes.ChangeUniform(uniformID);
        if (QB != null)
            QB.Attributes.ChangeUniform(uniformID);
    }

    public override void ClearTeam()
    {
        // Each player is returned through PlayerFileManagement. The role fields are not cleared
        // here, so LoadTeamFromDB empties them itself.
        foreach (GameObject player in playerList)
        {
            PlayerFileManagement.UnloadPlayer(player.transform);
        }
        playerList.Clear();
    }

    protected override IEnumerator PreSnapStart()
    {
        yield return null;
    }

    protected override IEnumerator PlayEnd()
    {
        yield return null;
    }

    protected override IEnumerator PassRushStarted()
    {
        yield return null;
    }

    public override List<FP_Controller_Base> AvailablePlayers()
    {
        // Players come back in the order QB, X, Y, Z, skipping empty roles; with no players the
        // list is empty, not null.
        List<FP_Controller_Base> players = new List<FP_Controller_Base>();
        if (QB != null)
            players.Add(QB);
        if (X_Receiver != null)
            players.Add(X_Receiver);
        if (Y_Receiver != null)
            players.Add(Y_Receiver);
        if (Z_Receiver != null)
            players.Add(Z_Receiver);
        return players;
    }

    public static Team_Offense Instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed instance as missing, so it is looked
            // up again.
            if (!_instance)
            {
                Team_Offense[] teams = FindObjectsOfType(typeof(Team_Offense)) as Team_Offense[];
                if (teams.Length > 0)
                    _instance = teams[0];
            }

            // With no component in the scene, a new object named "__TeamControllers" is created to
            // hold one.
            if (_instance == null)
            {
                GameObject container = new GameObject();
                _instance = container.AddComponent<Team_Offense>();
                container.name = "__TeamControllers";
            }

            return _instance;
        }
    }
}
