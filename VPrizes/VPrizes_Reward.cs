/*
 * Holds the reward dictionary last passed to SetReward and reads its fields by fixed short keys.
 * Each getter returns null while no reward is set. Otherwise it casts the stored value to string,
 * so a value of another type throws InvalidCastException.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

public class VPrizes_Reward : MonoBehaviour {
	
		/// <summary>
		/// Shared by all callers. SetReward replaces it whole, and setting null puts every getter
		/// back to its empty result.
		/// </summary>
		private static IDictionary currentreward;
	
		public static int GetNotificationPos() {
		if (currentreward != null) {
			// The position is stored as text and parsed, so non-numeric text throws
			// FormatException. With no reward set the method returns 0.
			return int.Parse((string)currentreward["notificationpos"]);
		}
		return 0;
	}

        public static void SetReward(IDictionary dict) {
		currentreward = dict;
	}
	
	public static string GetImageURL() {
		if (currentreward != null) {
			return (string)currentreward["img"];
		}
		return null;
	}
	
	public static string GetBarImageURL() {
		if (currentreward != null) {
			return (string)currentreward["barimg"];
		}
		return null;
	}
	
	public static string GetEmailtip() {
		if (currentreward != null) {
			return (string)currentreward["etip"];
		}
		return null;
	}
	
	public static string GetDescription() {
		if (currentreward != null) {
			return (string)currentreward["desc"];
		}
		return null;
	}
	
	public static string GetRedeemAction() {
		if (currentreward != null) {
			return (string)currentreward["action"];
		}
		return null;
	}
	
	public static string GetTerms() {
		if (currentreward != null) {
			return (string)currentreward["terms"];
		}
		return null;
	}
	
	public static string GetToken() {
		if (currentreward != null) {
			return (string)currentreward["token"];
		}
		return null;
	}
	
	public static string GetNotificationImageURL() {
		if (currentreward != null) {
			return (string)currentreward["bimg"];
		}
		return null;
	}
	
	public static string GetNotificationLogoURL() {
		if (currentreward != null) {
			return (string)currentreward["logo"];
		}
		return null;
	}
	
	public static string GetNotificationTitle() {
		if (currentreward != null) {
			return (string)currentreward["btitle"];
		}
		return null;
	}
	
	public static string GetNotificationTitleColor() {
		if (currentreward != null) {
			return (string)currentreward["btcolor"];
		}
		return null;
	}
	
	public static string GetNotificationBody() {
		if (currentreward != null) {
			return (string)currentreward["bbody"];
		}
		return null;
	}
	
	public static string GetNotificationBodyColor() {
		if (currentreward != null) {
			return (string)currentreward["bbcolor"];
		}
		return null;
	}
}
