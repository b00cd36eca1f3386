/*
 * Holds the social tournament dictionary last passed to SetSocialTournament and reads string
 * fields from it, returning null while nothing is set.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

public class VPrizes_SocialTournament : MonoBehaviour {
	
	private static IDictionary socialtournament;
	
	public static void SetSocialTournament(IDictionary dict) {
		socialtournament = dict;
	}
	
	public static bool IsAvailable() {
		if (socialtournament != null) {
			// Availability depends only on the postlink key being present, not on its value, which
			// may be null.
			return socialtournament.Contains("postlink");
		}
		return false;
	}
	
	public static string GetImageURL() {
		if (socialtournament != null) {
			return (string)socialtournament["img"];
		}
		return null;
	}
	
	public static string GetShareLink() {
		if (socialtournament != null) {
			return (string)socialtournament["share"];
		}
		return null;
	}
	
	public static string GetTitle() {
		if (socialtournament != null) {
			return (string)socialtournament["title"];
		}
		return null;
	}
	
	public static string GetTitleColor() {
		if (socialtournament != null) {
			return (string)socialtournament["titlecolor"];
		}
		return null;
	}
	
	public static string GetPostLink() {
		if (socialtournament != null) {
			return (string)socialtournament["postlink"];
		}
		return null;
	}
}
