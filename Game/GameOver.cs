/*
 * Shows the game-over panel and counts the score up on it. ShowGameOver hides the banner and
 * buttons, stores the score, checks it against the saved "bestscore" pref, plays the "ScrollUp"
 * tween, picks the medal animation and reveals OK and Share after 0.8 seconds. GameOverIsVisible
 * starts CountScore, which ticks the shown score up and saves a new best at the end. PressOK and
 * PressShare act only while the game-over window is the modal one and not already hiding.
 * GameOverIsOut hands control back to GameManager.PressGameOverOK.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {
	internal static GameOver instance;
		
	public GameObject gameOverWindow;
	public GameObject medal;
	private tk2dSpriteAnimator medalAnim;
	
	public GameObject btnOK, btnShare;
	public tk2dTextMesh textGameOverScore, textGameOverScoreShadow, textGameOverBestScore, textGameOverBestScoreShadow;
	public GameObject bannerNew;
	
	private bool newHighscore;
	
	private LTVisual.LeanTweenVisual visualTween;
	private int score;
	private bool isHiding;
	
	void Awake() {
		instance = this;
		
		medalAnim = medal.GetComponent<tk2dSpriteAnimator>();
		visualTween = GetComponent<LTVisual.LeanTweenVisual>();
	}
		
	IEnumerator CountScore() {
		// Spreads the count over about 1.5 seconds, at most 0.1 s per step: score 10 gives 0.15,
		// capped to 0.1 (1 s total); score 30 gives 0.05. Score 0 gives float infinity, which is
		// capped, and the loop then does not run.
		float scoredelay = 1.5f / score;
		
		if(scoredelay > 0.1f) scoredelay = 0.1f;
		
		for(int i = 0; i < score; i++) {
			yield return new WaitForSeconds(scoredelay);
			ShowScore(i+1);
		}
		// The best score is saved only after counting finishes, using the flag set in
		// ShowGameOver; the reset below keeps a second run from saving again.
		if(newHighscore) {
            PlayerPrefs.SetInt("bestscore",score);	
			bannerNew.SetActive(true);
		}
		else
		bannerNew.SetActive(false);
		
		newHighscore = false;
		
		textGameOverBestScore.text = PlayerPrefs.GetInt("bestscore").ToString();
		textGameOverBestScoreShadow.text = textGameOverBestScore.text;
		textGameOverBestScore.Commit();
		textGameOverBestScoreShadow.Commit();
	}
	
	// dipanggil setelah gameover tweening animation
	public void GameOverIsOut() {
		GameManager.instance.PressGameOverOK();
	}
	
	// dipanggil setelah gameover tweening animation
	public void GameOverIsVisible() { 
		StartCoroutine(CountScore()); // count score di GameOver Window
	}
	
	void ShowScore(int score) { 
		textGameOverScore.text = score.ToString();
		textGameOverScoreShadow.text = textGameOverScore.text;
		textGameOverScore.Commit();
		textGameOverScoreShadow.Commit();
	}
	
	public void ShowGameOver(int score, int medal) {
		isHiding = false;
		bannerNew.SetActive(false);
		btnOK.SetActive(false);
		btnShare.SetActive(false);

		this.score = score;
		ShowScore(0);
		
		// Strict less-than means tying the best is not a new record; a missing key reads as 0.
		newHighscore = PlayerPrefs.GetInt("bestscore") < score;
		textGameOverBestScore.text = PlayerPrefs.GetInt("bestscore").ToString();
		textGameOverBestScoreShadow.text = textGameOverBestScore.text;
		textGameOverBestScore.Commit();
		textGameOverBestScoreShadow.Commit();
			
		visualTween.Play("ScrollUp");
		
		// Values outside 0 to 2 leave the medal animation unchanged.
		switch(medal) {
			case 0:
				medalAnim.Play("none");
			break;
			case 1:
				medalAnim.Play("silver");
			break;
			case 2:
				medalAnim.Play("gold");
			break;
		}
		
		StartCoroutine(ShowButtons());
	}
	
	IEnumerator ShowButtons() {
		yield return new WaitForSeconds(0.8f);
		btnOK.SetActive(true);
		btnShare.SetActive(true);
	}
	
	// ScrollDown GameOver window.
	void HideGameOver() {
		isHiding = true;
		visualTween.Play("ScrollDown");
	}

	public void PressOK() {
		// Ignores presses while another window is modal or while the panel is already scrolling
		// down.
		if(false == IsModal() || isHiding)
			return;
		
		HideGameOver();
	}
	
	public void PressShare() {
		if(false == IsModal() || isHiding)
			return;
		
		ShareResults();	
	}
	
	bool IsModal() {
		return GameManager.instance.IsModal(CModalWindow.GameOver);
	}
		
	void ShareResults() {
		GameManager.instance.ShareGame();
	}		
}
