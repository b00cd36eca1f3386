/*
 * Stores the selected character and per-character unlock flags in PlayerPrefs, with each value
 * offset by a fixed integer. A static instance set in Awake gives other code access to it.
 */
using UnityEngine;

public class Characters : MonoBehaviour {

	
	int magix = 57139;
	int magip = 23416;
	
	internal static Characters instance;

	void Awake(){
		instance = this;
	}

	
	public int GetCharacter(){

		int c = PlayerPrefs.GetInt("cfc");

		// The stored value is the index plus magix, so a stored 57142 yields 3, and an unset key
		// (0) yields character 0.
		if(c > 0){
			return c - magix;
		}

		return 0;
	}
	
	
	public int GetNextCharacter(){
		
		int next = GetCharacter() + 1;
		
		if(next == (int)PlayerType.TotalCount) next = 0;
		
		// Wraps to 0 at TotalCount and skips any character that is not unlocked.
		while(!IsCharacterAvailable(next)){
			next ++;
			
			if(next == (int)PlayerType.TotalCount) next = 0;
		}
		
		return next;
		
	}
	
	
	public void SetCurrentCharacter(int c){

		PlayerPrefs.SetInt( "cfc" , c + magix);
	}
	
	void UnlockCharacter(int c){
		// String concatenation runs left to right, so c = 4 gives the key "ckp423416", not a sum.
		PlayerPrefs.SetInt( "ckp" + c + magip, 1 );
	}
	
	public void Initialize(){
		UnlockCharacter(0);
	}
	
	bool IsCharacterAvailable(int c){

		if( PlayerPrefs.GetInt( "ckp" + c + magip) == 1){
			return true;
		}
		
		return false;
	}

	public void UnlockVillains(){
		UnlockCharacter(6);
		UnlockCharacter(8);
		UnlockCharacter(7);
	}

	public void UnlockShareCharacters(){
		UnlockCharacter(4);
		UnlockCharacter(5);
		UnlockCharacter(9);
	}

	public void UnlockRateCharacters(){
		UnlockCharacter(1);
		UnlockCharacter(2);
		UnlockCharacter(3);
	}
}
