/*
 * Survives scene loads, runs coroutines handed to it, forwards application quit to VPrizes, and
 * destroys a window 0.3 seconds after DestroyWindow, then calls VPrizes.NotShowingWindow.
 */
using UnityEngine;
using System.Collections;

public class VPrizes_GameObjectManager : MonoBehaviour {
	private void Awake() {
		DontDestroyOnLoad(gameObject);		
	}
	
	public void RunCoroutine(IEnumerator routine) {
		StartCoroutine(routine);
	}
	
	public void OnApplicationQuit() {
		VPrizes.AppQuit();
	}
	
	private IEnumerator DelayedDestroy(GameObject g) {
		yield return new WaitForSeconds(0.3f);
		Destroy(g);
		VPrizes.NotShowingWindow();
	}
	
	public void DestroyWindow(GameObject g) {
		StartCoroutine(DelayedDestroy(g));
	}
}
