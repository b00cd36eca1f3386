using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Lays the scrolling ground and hurdles from the "AssetsPool" pool. DeleteSensor gives each piece
/// back when it leaves the screen on the left and asks, through GameManager, for the next one.
/// </summary>
public class WorldGenerator : MonoBehaviour {

	public Transform[] obstacles;
	public Transform[] grounds;
	public Transform worldParent;

	public float groundY;
	public float groundWidth = 128f;
	public float startX = -320f;
	public float endX = 448f;

	public float obstacleY;
	public float firstObstacleX = 480f;
	public float obstacleGap = 400f;
	public int initialObstacles = 3;

	public float pieceZ = 20f;

	private SpawnPool assetsPool;
	private List<Transform> pieces = new List<Transform>();
	private Transform lastGround;
	private Transform lastObstacle;

	public void GenerateStart() {
		float x = startX;
		PlaceGround(0, x);
		while(x < endX){
			x += groundWidth;
			PlaceGround(0, x);
		}
	}

	public void GenerateInitialWorld() {
		for(int i=0; i<initialObstacles; i++){
			PlaceObstacle(0, firstObstacleX + i*obstacleGap);
		}
	}

	public void AddObstacle(int type) {
		// The new hurdle follows the last one placed, which scrolls left like the rest.
		float x = (lastObstacle != null) ? lastObstacle.position.x + obstacleGap : firstObstacleX;
		PlaceObstacle(type, x);
	}

	public void AddGround(int type) {
		float x = (lastGround != null) ? lastGround.position.x + groundWidth : startX;
		PlaceGround(type, x);
	}

	/// <summary>
	/// Gives back every piece still out, as DeleteSensor does, then lays the ground again with no
	/// hurdles.
	/// </summary>
	public void RestartWorld() {
		foreach(Transform piece in pieces){
			if(piece.gameObject.activeSelf){
				if(piece.gameObject.tag == "sensorObstacle"){
					piece.gameObject.SendMessage("ResetObstacle");
				}
				Pool().Despawn(piece);
			}
		}
		pieces.Clear();
		lastGround = null;
		lastObstacle = null;
		GenerateStart();
	}

	void PlaceGround(int type, float x) {
		lastGround = Spawn(grounds[type], new Vector3(x, groundY, pieceZ));
	}

	void PlaceObstacle(int type, float x) {
		Transform t = Spawn(obstacles[type], new Vector3(x, obstacleY, pieceZ));
		t.GetComponent<HurdleMovement>().ResetObstacle();
		foreach(CollectObj coin in t.gameObject.GetComponentsInChildren<CollectObj>(true)){
			coin.SetEnable(true);
		}
		lastObstacle = t;
	}

	Transform Spawn(Transform prefab, Vector3 pos) {
		// Pieces that DeleteSensor gave back are dropped first, so one the pool hands out again
		// is never listed twice.
		pieces.RemoveAll(p => !p.gameObject.activeSelf);
		Transform t = Pool().Spawn(prefab, pos, Quaternion.identity);
		if(worldParent != null){
			t.parent = worldParent;
		}
		pieces.Add(t);
		return t;
	}

	SpawnPool Pool() {
		// Looked up on first use, so the pool need not exist before this component wakes.
		if(assetsPool == null){
			assetsPool = PoolManager.Pools["AssetsPool"];
		}
		return assetsPool;
	}
}
