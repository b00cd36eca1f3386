/*
 * Trigger volume that recycles objects tagged sensorObstacle or sensorGround: it tells GameManager
 * about each one, then despawns it into AssetsPool.
 */
using UnityEngine;
using PathologicalGames;

public class DeleteSensor : MonoBehaviour
{
	private SpawnPool assetsPool;

	// Use this for initialization
	void Awake()
	{	
		assetsPool = PoolManager.Pools["AssetsPool"];
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "sensorObstacle")
		{
			GameManager.instance.AddObstacle();
			// Obstacles are told to reset before they return to the pool.
			other.gameObject.SendMessage("ResetObstacle");
			assetsPool.Despawn(other.gameObject.transform);
		}
		else if(other.gameObject.tag == "sensorGround")
		{
			GameManager.instance.AddGround();
			assetsPool.Despawn(other.gameObject.transform);
		}
	}
}
