using UnityEngine;

using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		// RunMe is called with the "Audio" pool once that pool is created.
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe );
	}

	// Show off some stuff about the pool.
	public void RunMe( SpawnPool pool )
	{
		Debug.Log("Delegate ran for pool " + pool.poolName);
	}
}
