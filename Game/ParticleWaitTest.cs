using UnityEngine;
using System.Collections;

using PathologicalGames;

// This script is a simple particle generator that spawns a particle emitter,
// waits until it is done, then spawns another one that is despawned after a delay.

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = .25f;

	IEnumerator Start()
	{

		// Cache the pool for quicker lookups
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		
		// Cache prefab data for efficiency
		ParticleSystem prefab = particleSystemPrefab;
		// Every spawn reuses the prefab's own position and rotation, read once here.
		Vector3 prefabPos = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		// Spawn a new particle every spawnInterval
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);

			// Wait until the particle is done emitting.
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabPos, prefabRot);
			// IsAlive(true) also checks child systems. Polling every 3 seconds means the next
			// spawn can lag up to 3 seconds.
			while (emitter.IsAlive(true))
				yield return new WaitForSeconds(3);

			// Start another particle then despawn it after a delay.
			ParticleSystem inst = particlesPool.Spawn(prefab, prefabPos, prefabRot);
			// Returned to the pool after 2 seconds, and the wait below matches that delay.
			particlesPool.Despawn(inst.transform, 2f);
			yield return new WaitForSeconds(2f);
			particlesPool.Spawn(prefab, prefabPos, prefabRot);
		}
		
	}
}
