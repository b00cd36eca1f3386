/*
 * Spawns the particle prefab from the named pool at this object's position and rotation every
 * spawnInterval seconds, without end.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;		// PoolManager uses the PathologicalGames namespace

public class ReallySimpleParticleSpawner : MonoBehaviour
{

	public string poolName;	
	public ParticleSystem prefab;
	public float spawnInterval = 1f;



	void Start()
	{
		StartCoroutine(ParticleSpawner());
	}

	
	IEnumerator ParticleSpawner()
	{
		while (true)
		{
			// The pool is looked up by name on every pass, not cached.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);

			yield return new WaitForSeconds(spawnInterval);
		}
	}
}	// End of example class
