// Stand-in for PoolManager (Path-o-logical Games): pools of reusable instances, registered by name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// A reduced pool manager: pools have no preloading, limits or culling, and an unknown pool or
	/// prefab name throws KeyNotFoundException.
	/// </summary>
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (_pools.TryGetValue(key, out pool) && pool != null)
					return pool;
				throw new KeyNotFoundException("No SpawnPool named '" + key + "' is registered.");
			}
		}

		internal void Add(SpawnPool pool) { _pools[pool.poolName] = pool; }

		internal void Remove(SpawnPool pool)
		{
			SpawnPool current;
			if (_pools.TryGetValue(pool.poolName, out current) && current == pool)
				_pools.Remove(pool.poolName);
		}
	}

	public class PrefabsDict
	{
		readonly Dictionary<string, Transform> _prefabs = new Dictionary<string, Transform>();

		public Transform this[string key]
		{
			get
			{
				Transform prefab;
				if (_prefabs.TryGetValue(key, out prefab))
					return prefab;
				throw new KeyNotFoundException("No prefab named '" + key + "' in this pool.");
			}
		}

		internal void Add(Transform prefab)
		{
			if (prefab != null && !_prefabs.ContainsKey(prefab.name))
				_prefabs[prefab.name] = prefab;
		}
	}

	/// <summary>
	/// A pool registered in PoolManager.Pools under poolName (default: its object's name). Its prefabs are
	/// the prefabList entries plus every prefab spawned through it.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public List<Transform> prefabList = new List<Transform>();
		public PrefabsDict prefabs = new PrefabsDict();

		readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
		readonly List<Transform> _despawned = new List<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
				poolName = gameObject.name;
			foreach (Transform prefab in prefabList)
				prefabs.Add(prefab);
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(string prefabName) { return Spawn(prefabs[prefabName], null); }
		public Transform Spawn(Transform prefab) { return Spawn(prefab, null); }

		/// <summary>Reuses a despawned instance of the prefab or makes one; activates it and sends OnSpawned.</summary>
		public Transform Spawn(Transform prefab, Transform parent)
		{
			prefabs.Add(prefab);
			_despawned.RemoveAll(t => t == null);
			Transform inst = _despawned.Find(t => _prefabOf[t] == prefab);
			if (inst != null)
				_despawned.Remove(inst);
			else
			{
				inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
				_prefabOf[inst] = prefab;
			}
			inst.SetParent(parent != null ? parent : transform, false);
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance) { Despawn(instance, null); }

		/// <summary>Sends OnDespawned, deactivates the instance and puts it under parent (default: the pool).</summary>
		public void Despawn(Transform instance, Transform parent)
		{
			if (instance == null || _despawned.Contains(instance))
				return;
			instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(parent != null ? parent : transform, false);
			// Only instances this pool made are kept for reuse; any other instance is still sent
			// OnDespawned, deactivated and reparented.
			if (_prefabOf.ContainsKey(instance))
				_despawned.Add(instance);
		}

		public void Despawn(Transform instance, float seconds, Transform parent)
		{
			StartCoroutine(DespawnLater(instance, seconds, parent));
		}

		IEnumerator DespawnLater(Transform instance, float seconds, Transform parent)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance, parent);
		}
	}
}
