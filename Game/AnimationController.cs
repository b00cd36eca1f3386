/*
 * Drives a sprite animator through a walk, attack, recovery, walk cycle, using two flags to track
 * the state. The animator's completion callback moves the cycle on, and Die and ResetPlayer clear
 * both flags. When footOnAttack is false, the foot object is hidden only while an attack plays.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	
	public GameObject foot;
	private tk2dSpriteAnimator anim;
	
	bool isAttacking;
	bool isRecovering;
	
	bool walking = true;
	
	public bool footOnAttack = true;
	
	void Start(){	
		anim = GetComponent<tk2dSpriteAnimator>();
		
		// The completion callback is assigned here, so Start must run before Attack for the cycle
		// to advance.
		anim.AnimationCompleted = HitCompleteDelegate;
	}
	
	public bool IsAttacking(){
		return isAttacking;
	}
	
	public bool IsRecovering(){
		return isRecovering;
	}
	
	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip ){
		// Both the flag and the clip name are checked, so a finished Die or Walk clip leaves the
		// state unchanged.
		if(isAttacking &&  clip.name == "Attack"){
			anim.Play("AttackRecovery");
			
			isRecovering = true;
			isAttacking = false;	
			
			if(!footOnAttack){
				foot.SetActive(true);
			}
			
		}else if(isRecovering && clip.name == "AttackRecovery"){
			isRecovering = false;
			anim.Play("Walk");
		}
	}
	
	void EndAttack(){
		
	}
	
	public void ResetPlayer(){
		foot.SetActive(true);
		
		isAttacking = false;
		isRecovering = false;
		
		anim.Play("Walk");
	}

	public void Die(){
		foot.SetActive(false);
		
		isAttacking = false;
		isRecovering = false;
		
		anim.Play("Die");
	}
	
	public void Attack(){

		// Further attack calls are ignored until the current attack and its recovery have
		// finished.
		if(!isRecovering && !isAttacking){
			
			if(!footOnAttack){
				foot.SetActive(false);
			}
			
			isAttacking = true;
			anim.Play("Attack");
		}
	}
	
}
