/*
 * Exposes the active player through a static instance and handles its trigger contacts. Touching a
 * live obstacle while Playing destroys it if the animation controller reports an attack, and
 * otherwise ends the run through GameManager. Entering a score zone collects a coin. An attack
 * starts only when the player is neither attacking nor recovering, so its sound plays once per
 * swing.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	public static Player instance;
	
	private AnimationController animationController;
	
	internal Rigidbody myRigidBody;

	private Transform myTransform;

	public string attackSound;

	private float angle;
	
	void Awake() {
		instance = this;
		animationController = GetComponent<AnimationController>();
		myRigidBody = GetComponent<Rigidbody>();
		myTransform = transform;

	}
	
	public Rigidbody GetRigidBody() {
		return myRigidBody;
	}
	
	public Transform GetTransform() {
		return myTransform;
	}
	
	public void Reinit() {
		animationController.ResetPlayer();
	}
	
	public void StartMoving() {
	}
	
	public void Die() {
		animationController.Die();
	}
	
	public void Attack(){
		if(!animationController.IsAttacking() && !animationController.IsRecovering()){
			animationController.Attack();
			SoundManager.PlaySFX(SoundManager.Load(attackSound));
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "obstacle" && Game.gameState== Game.GameState.Playing) {
			// Dead obstacles are skipped, so a killed hurdle still falling cannot end the run.
			if(other.gameObject.GetComponent<Obstacle>().IsAlive()){
				//if attacking
				if(animationController.IsAttacking()){
					// The collider's parent is passed, and GameManager sends Killed to it.
					GameManager.instance.DestroyObstacle(other.gameObject.transform.parent.gameObject);
				} else {
					GameManager.instance.OnCollidedWithObstacle();
				}
			}
		}else if(other.gameObject.tag == "scoreZone") {
			GameManager.instance.CollectObj();
		} 
	}
}
