/*
 * Rate prompt window. ShowRate plays its "ShowIn" tween and logs an analytics event. Rate and
 * Cancel work only while this is the modal window; each logs an event, then asks GameManager to
 * hide the window.
 */
using UnityEngine;

public class RateWindow : MonoBehaviour {

	private LTVisual.LeanTweenVisual visualTween;
		
	void Awake() {
		visualTween = GetComponent<LTVisual.LeanTweenVisual>();
	}

	public void PressRate() {
		if(IsModal()) { // modal window is open
			GameManager.instance.RateGame();
			// Rating unlocks the characters and stores the "asrt" pref before the window is
			// hidden.
			Characters.instance.UnlockRateCharacters();
			PlayerPrefs.SetInt("asrt",1);			
			FlurryAnalyticsAndroid.logEvent("RATED! to unlock characters", false);			
			HideRate(); 
		}
	}
	
	bool IsModal() {
		return GameManager.instance.IsModal(CModalWindow.Rate);
	}
	
	public void PressCancel() {
		if(IsModal()) { // modal window is open		
			FlurryAnalyticsAndroid.logEvent("CANCEL RATE to unlock characters", false);			
			HideRate(); 
		}
	}
	
	void HideRate() {
		GameManager.instance.HideRate();		
	}
	
	public void ShowRate() {
		visualTween.Play("ShowIn");
		FlurryAnalyticsAndroid.logEvent("SHOW RATE to unlock characters", false);			
	}
}
