/*
 * Moves an obstacle left at the shared player speed and down at its own fall speed while the state
 * is Start or Playing. After game over only a killed obstacle keeps falling, which the code
 * detects by its fall speed equaling KilledFallSpeed. ResetObstacle and Killed pass the change on
 * to the obstacle's sprite through SendMessage.
 */
using UnityEngine;

public class HurdleMovement : MonoBehaviour {

	private Transform myTransform;
	private float fallSpeed;
	public float KilledFallSpeed;
	public GameObject obstacle;
	
	void Awake() {
		myTransform = transform;
	}
	
	public void SetFallSpeed(float f) {
		this.fallSpeed = f;
	}
	
	public void ResetObstacle() {
		fallSpeed = 0f;
		obstacle.SendMessage("SetIdle");
	}
	
	public void Killed() {
		obstacle.SendMessage("SetKilled");
		fallSpeed = KilledFallSpeed;
	}
	
	void Update () {
		if (Game.gameState == Game.GameState.GameOver) {
			if(fallSpeed==KilledFallSpeed){
				myTransform.position -= new Vector3(0f, fallSpeed * Time.deltaTime, 0f);
			}
			return;
		}

		if (Game.gameState == Game.GameState.Playing || Game.gameState == Game.GameState.Start) {
			myTransform.position -= new Vector3(GameManager.playerSpeed * Time.deltaTime, fallSpeed * Time.deltaTime, 0f);
		} 
	}
}
