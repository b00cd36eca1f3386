/*
 * Tracks whether an obstacle can still hit the player and plays its Idle or Die animation; SetIdle
 * and SetKilled arrive from HurdleMovement through SendMessage.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	tk2dSpriteAnimator anim;
	
	private bool isAlive;
	
	void Awake() {
		anim = GetComponent<tk2dSpriteAnimator>();
		isAlive = true;
	}
	
	public bool IsAlive() {
		return isAlive;
	}
	
	public void SetIdle() {
		anim.Play("Idle");
		isAlive = true;
	}
	
	public void SetKilled() {
		isAlive = false;
		anim.Play("Die");
	}
}
