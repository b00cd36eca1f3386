/*
 * Every spawnInterval seconds, spawns a pooled copy of an audio prefab at this object's position
 * and rotation, with a random pitch.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;		// PoolManager uses the PathologicalGames namespace.


public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;

	public float spawnInterval = 2f;

	
	SpawnPool pool;
	
	void Start()
	{
		// Expects a SpawnPool on this same GameObject; otherwise pool is null and Spawn throws.
		pool = GetComponent<SpawnPool>();
		
		StartCoroutine(Spawner());
	}


	IEnumerator Spawner()
	{
		while (true)
		{
			AudioSource inst = pool.Spawn(prefab, transform.position, transform.rotation);
			// Float Range includes both 0.7 and 1.4.
			inst.pitch = Random.Range(0.7f, 1.4f);

			yield return new WaitForSeconds(spawnInterval);
		}
	}

}	// End of example class
