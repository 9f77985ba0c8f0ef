/*
 * Abstract base for components that spawn players. Load_QB takes Team_Offense's QB prefab and
 * spawns it from the "PlayerSpawnPool" pool through the SpawnPlayer overloads. A controller passes
 * its GameObject on to the overload that does the spawning. UnloadPlayers hands clean-up to
 * Team_Offense.ClearTeam.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public abstract class PlayerLoader_Base : MessengerEnabledBehavior {

	void Start () {
	
	}

    public virtual GameObject Load_QB()
    {
        GameObject qb = SpawnPlayer(Team_Offense.Instance.QB_Prefab);
        // A missing QB prefab reaches here as null and is only logged; the null is still returned.
        if (qb == null)
            Debug.LogError("Hey we are missing the player");
        return qb;
    }

    public virtual GameObject Load_X_Receiver()
    {
        return null;
    }

    public virtual GameObject SpawnPlayer(FP_Controller_Base playerPrefabController)
    {
        // A null controller spawns nothing and gives null.
        if (playerPrefabController == null)
            return null;
        GameObject player = SpawnPlayer(playerPrefabController.gameObject);
        return player;
    }

    public virtual GameObject SpawnPlayer(GameObject playerPrefab)
    {
        Transform spawned = PoolManager.Pools["PlayerSpawnPool"].Spawn(playerPrefab.transform);
        // Every object spawned through this method is named "QB", whatever prefab was passed.
        spawned.name = "QB";
        return spawned.gameObject;
    }

    public virtual void UnloadPlayers()
    {
        Team_Offense.Instance.ClearTeam();
    }

    protected override IEnumerator GameStartedFromSS()
    {
        Debug.Log("GameStarted from PlayerLoader");
        return base.GameStartedFromSS();
    }
}
