/*
 * Turns input into game actions each frame. A left click low enough on screen starts the game when
 * allowed, and otherwise makes the player attack during play. Escape asks to exit.
 */
using UnityEngine;

public class InputScript : MonoBehaviour {
	
	Rigidbody playerRigidBody;
	Transform playerTransform;

	public void SetPlayer(GameObject obj) {
		Player player = obj.GetComponent<Player>();
		playerRigidBody = player.GetRigidBody();
		playerTransform = player.GetTransform();
	}

	void OnMouseDown() {	
		if(Game.gameState == Game.GameState.Playing)
			Player.instance.Attack();

	}		

	void Update() {
		
		if(Input.GetMouseButtonDown(0)) {
			// kalau klik bukan di area pause dan canstart atau playing, maka start game
			if(Input.mousePosition.y < 480) {
				if(Game.gameState == Game.GameState.Start && GameManager.instance.canStart)
					GameManager.instance.StartGame();
				else
					OnMouseDown();
			}
		}
		
		// GetKey is true on every frame the key is held, so PressExit can be called many times.
		if(Input.GetKey(KeyCode.Escape)) {	
			GameManager.instance.PressExit();
		}
	
	}
}
