/*
 * Handles the share pop-up's two buttons, which act only while GameManager reports Share as the
 * modal window and then ask GameManager to hide it. Sharing also unlocks the share characters and
 * saves a flag, and ShowShare plays the "ShowIn" tween.
 */
using UnityEngine;

public class ShareWindow : MonoBehaviour {

	private LTVisual.LeanTweenVisual visualTween;
		
	void Awake() {
		// ShowShare relies on this cached tween, so it must not run before Awake.
		visualTween = GetComponent<LTVisual.LeanTweenVisual>();
	}

	public void PressShare() {
		// Presses made while another window is modal are ignored.
		if(IsModal()) {
			GameManager.instance.ShareGame();
			Characters.instance.UnlockShareCharacters();
			// "assh" stops GameManager.ShowGameOver from offering the share window again.
			PlayerPrefs.SetInt("assh",1);
			FlurryAnalyticsAndroid.logEvent("SHARED! to unlock characters", false);
			HideShare();
		}
	}
	
	bool IsModal() {
		return GameManager.instance.IsModal(CModalWindow.Share);
	}
	
	public void PressCancel() {
		if(IsModal()) {
			FlurryAnalyticsAndroid.logEvent("CANCEL SHARE to unlock characters", false);
			HideShare();
		}
	}
	
	void HideShare() {
		GameManager.instance.HideShare();
	}
	
	public void ShowShare() {
		visualTween.Play("ShowIn");
		FlurryAnalyticsAndroid.logEvent("SHOW SHARE to unlock characters", false);
	}
}
