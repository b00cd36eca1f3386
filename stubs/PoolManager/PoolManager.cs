// Stands in for PathologicalGames PoolManager: the registry of spawn pools by name.
using System;
using System.Collections.Generic;

namespace PathologicalGames {

	/// <summary>
	/// Keeps spawn pools by name in one static registry: a registering pool runs, then drops,
	/// delegates waiting on its name, and is removed only while still registered.
	/// </summary>
	public static class PoolManager {

		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict {

		private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		private readonly Dictionary<string, Action<SpawnPool>> createdDelegates = new Dictionary<string, Action<SpawnPool>>();

		public SpawnPool this[string poolName] {
			get {
				SpawnPool pool;
				if (poolName == null || !pools.TryGetValue(poolName, out pool))
					throw new KeyNotFoundException("No SpawnPool named '" + poolName + "' exists.");
				return pool;
			}
		}

		// Runs the delegate once, when the pool of that name registers, or at once if it already has.
		public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> createdDelegate) {
			SpawnPool pool;
			if (pools.TryGetValue(poolName, out pool) && pool != null) {
				createdDelegate(pool);
				return;
			}
			Action<SpawnPool> waiting;
			createdDelegates.TryGetValue(poolName, out waiting);
			createdDelegates[poolName] = waiting + createdDelegate;
		}

		internal void Add(SpawnPool pool) {
			pools[pool.poolName] = pool;

			Action<SpawnPool> waiting;
			if (createdDelegates.TryGetValue(pool.poolName, out waiting)) {
				createdDelegates.Remove(pool.poolName);
				if (waiting != null)
					waiting(pool);
			}
		}

		internal void Remove(SpawnPool pool) {
			SpawnPool registered;
			if (pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
				pools.Remove(pool.poolName);
		}
	}
}
