/*
 * Keeps all SDK state in static fields. Init runs once and builds the "VPrizes" manager object. If
 * a server base is set, Init sends an init request, and a coroutine on the manager object waits
 * for the answer. The coroutine parses the answer into Hashtables and ArrayLists and gives each
 * section to the tournament, reward, currency and social-tournament holders before raising
 * initSucceedEvent. Every later call reaches the server through Request, which sends nothing while
 * serverBase is unset, so offline the events still fire but no requests go out. Windows are
 * instantiated from Resources prefabs, and each is given the manager object as its destroyer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>
/// Entry point of the SDK: talks to the VPrizes server (base address from the VPRIZES_SERVER
/// environment variable), keeps its answer and opens the SDK's windows, one at a time.
/// </summary>
public class VPrizes {
	
	/// <summary>
	/// Set by Init or SetPlatform, and Init sends the store it is given as its integer value in the
	/// store parameter.
	/// </summary>
	public static DravoDorPlatform currentStore;
	
	public static event Action initSucceedEvent;
	public static event Action initFailedEvent;
	public static event Action playTournamentEvent;
	public static event Action noTournamentAvailableEvent;
	public static event Action dontPlayTournamentEvent;
	public static event Action<string, double> creditBalanceSucceedEvent;
	public static event Action<string, double> debitBalanceSucceedEvent;
	
	/// <summary>
	/// Set before any other step of Init, so a second call does nothing, even if the first found no
	/// server or got a failed answer.
	/// </summary>
	private static bool initCalled;
	private static string appKey;
	private static string serverBase;		// null while offline or before Init
	/// <summary>
	/// SetBundleVersion must be called before Init for this value to reach the init query.
	/// </summary>
	private static string bundleVersion = string.Empty;
	/// <summary>
	/// Sent with the init query, and again on its own by SetPushNotificationId, which sends nothing
	/// before Init because serverBase is still null.
	/// </summary>
	private static string pushId = string.Empty;
	/// <summary>
	/// The "vars" object of the init answer; it stays null until that answer arrives, or if the
	/// answer has no object there.
	/// </summary>
	private static IDictionary vars;
	
	private static GameObject manager;		// carries VPrizes_GameObjectManager
	private static bool showingWindow;
	private static GameObject window;		// the last SDK window opened
	
	private const string emailKey = "vpEmail";
	private const string nameKey = "vpName";
	
	public static void SetPlatform(DravoDorPlatform store) {
		currentStore = store;
	}
	
	public static void SetBundleVersion(string version) {
		bundleVersion = version ?? string.Empty;
	}
	
	public static void SetPushNotificationId(string id) {
		pushId = id ?? string.Empty;
		Request("push", "pt=" + Esc(pushId));
	}
	
	public static string GetVar(string name) {
		if (vars != null) {
			// A missing name or a non-string value gives null, while numbers and booleans come
			// back as their JSON text, so {"x":5} makes GetVar("x") return "5".
			return vars[name] as string;
		}
		return null;
	}
	
	public static void Init(string key, string secret, DravoDorPlatform store) {
		if (initCalled) {
			return;
		}
		initCalled = true;
		appKey = key;
		currentStore = store;
		
		manager = new GameObject("VPrizes");
		manager.AddComponent<VPrizes_GameObjectManager>();
		
		string server = Environment.GetEnvironmentVariable("VPRIZES_SERVER");
		if (string.IsNullOrEmpty(server)) {
			Debug.Log("VPrizes: no server, offline");
			Raise(initFailedEvent);
			return;
		}
		// Adds a trailing slash only when missing (a base ending "api" becomes "api/"), so Request
		// can append the verb directly.
		serverBase = server.EndsWith("/") ? server : server + "/";
		
		// Init returns before the answer is known, and the coroutine below finishes the work once
		// it arrives.
		WWW www = Request("init", "secret=" + Esc(secret) + "&store=" + (int)store + "&bundle=" + Esc(bundleVersion) + "&pt=" + Esc(pushId));
		manager.GetComponent<VPrizes_GameObjectManager>().RunCoroutine(InitAnswer(www));
	}
	
	private static IEnumerator InitAnswer(WWW www) {
		// Yielding the WWW resumes once the download ends, with either error or text set.
		yield return www;
		
		IDictionary json = null;
		if (www.error == null) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(www.text)) {
					json = ToObject(doc.RootElement) as IDictionary;
				}
			} catch (JsonException e) {
				Debug.LogError("VPrizes: bad init answer: " + e.Message);
			}
		} else {
			Debug.LogError("VPrizes: init failed: " + www.error);
		}
		// json is null after a transport error, a parse error, or a root that is not an object,
		// and every one of these raises initFailedEvent.
		if (json == null) {
			Raise(initFailedEvent);
			yield break;
		}
		
		// A Hashtable gives null for a missing key, so absent sections pass null to the setters
		// below instead of throwing.
		vars = json["vars"] as IDictionary;
		// Unlike the other sections, tournaments are left as they were when the answer has no
		// object there.
		if (json["tournaments"] is IDictionary) {
			VPrizes_Tournament.SetTournaments((IDictionary)json["tournaments"]);
		}
		VPrizes_Reward.SetReward(json["reward"] as IDictionary);
		VPrizes_VirtualCurrency.SetCurrencies(json["currencies"] as IList);
		VPrizes_SocialTournament.SetSocialTournament(json["socialtournament"] as IDictionary);
		
		// Listeners run before the reward bar exists, and the bar is built only when a reward
		// object came back.
		Raise(initSucceedEvent);
		
		if (json["reward"] is IDictionary) {
			ShowRewardBar();
		}
	}
	
	private static void ShowRewardBar() {
		DravoDorNotificationBarType pos = (DravoDorNotificationBarType)VPrizes_Reward.GetNotificationPos();
		// The bar's y is 1 when the position is Top and 0 for any other value.
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("VPrizesNotificationBar"), new Vector3(0f, pos == DravoDorNotificationBarType.Top ? 1f : 0f, 0f), Quaternion.identity);
		VPrizes_NotificationBar bar = g.GetComponent<VPrizes_NotificationBar>();
		bar.notificationType = pos;
		bar.SetDestroyer(manager);
		bar.SetTitle(VPrizes_Reward.GetNotificationTitle(), VPrizes_Reward.GetNotificationTitleColor());
		bar.SetBody(VPrizes_Reward.GetNotificationBody(), VPrizes_Reward.GetNotificationBodyColor());
		bar.LoadLogo(VPrizes_Reward.GetNotificationLogoURL());
		bar.LoadBackground(VPrizes_Reward.GetNotificationImageURL());
	}
	
	public static void ShowTournament() {
		// The compete window opens only for an open tournament with no SDK window up, so a window
		// already showing also raises noTournamentAvailableEvent.
		if (VPrizes_Tournament.IsCurrentTournamentOpen() && !IsWindowUp()) {
			DravoDor_Window w = OpenWindow("VPrizesCompeteWindow");
			w.SetTitle(VPrizes_Tournament.GetCurrentTournamentCompeteTitle());
			w.SetTimeleft(VPrizes_Tournament.GetCurrentTournamentTimeleftWithFormat());
			w.LoadBanner(VPrizes_Tournament.GetCurrentTournamentImage(), 0);
		} else {
			Raise(noTournamentAvailableEvent);
		}
	}
	
	public static void PlayTournament() {
		// playTournamentEvent is raised at once, without waiting for an answer and even when the
		// request was not sent.
		Request("play", "tid=" + Esc(VPrizes_Tournament.GetCurrentTournamentID()));
		Raise(playTournamentEvent);
	}
	
	public static void ClosePlayTournament() {
		Raise(dontPlayTournamentEvent);
	}
	
	public static void ShowCurrentReward() {
		DravoDor_Window w = OpenWindow("VPrizesRewardWindow");
		w.SetBody(VPrizes_Reward.GetDescription());
		w.SetEmailtip(VPrizes_Reward.GetEmailtip());
		w.SetTerms(VPrizes_Reward.GetTerms());
		w.SetAction(VPrizes_Reward.GetRedeemAction());
		// Prefills the address saved by an earlier redeem or registration, otherwise the
		// placeholder text.
		w.SetEmail(PlayerPrefs.HasKey(emailKey) ? PlayerPrefs.GetString(emailKey) : GetLocalizedEmailString());
		w.LoadRewardBar(VPrizes_Reward.GetBarImageURL());
		w.LoadRewardBanner(VPrizes_Reward.GetImageURL(), 0);
	}
	
	public static void RedeemReward(string email) {
		PlayerPrefs.SetString(emailKey, email);
		Request("redeem", "token=" + Esc(VPrizes_Reward.GetToken()) + "&email=" + Esc(email));
		// The token is read into the query before SetReward(null) clears the reward.
		VPrizes_Reward.SetReward(null);
	}
	
	public static void SkipCurrentReward() {
		Request("skip", "token=" + Esc(VPrizes_Reward.GetToken()));
		VPrizes_Reward.SetReward(null);
	}
	
	public static void CloseReward() {
		// Closing counts as skipping, so the server gets the same skip request.
		SkipCurrentReward();
	}
	
	public static bool isValidEmail(string email) {
		return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
	
	public static string GetLocalizedEmailString() {
		return "Your e-mail";
	}
	
	public static string GetLocalizedNameString() {
		return "Your name";
	}
	
	public static bool UsingTouchScreen() {
		return TouchScreenKeyboard.isSupported;
	}
	
	public static void SaveEmailName(string email, string name) {
		PlayerPrefs.SetString(emailKey, email);
		PlayerPrefs.SetString(nameKey, name);
		// Both values are saved locally first, so they are kept even when no request can be sent.
		Request("register", "email=" + Esc(email) + "&name=" + Esc(name));
	}
	
	public static void PlayAgainEmailName(string email, string name) {
		SaveEmailName(email, name);
		// Registers first, then sends the play request and raises playTournamentEvent just as
		// PlayTournament does.
		PlayTournament();
	}
	
	public static void CloseScorePosted() {
		Debug.Log("VPrizes: score window closed");
	}
	
	public static void PostSocialTournament() {
		Application.OpenURL(VPrizes_SocialTournament.GetPostLink());
	}
	
	public static void CloseSocialTournament() {
		Debug.Log("VPrizes: social tournament closed");
	}
	
	public static void SetShowingWindow() {
		showingWindow = true;
	}
	
	public static void NotShowingWindow() {
		showingWindow = false;
	}
	
	public static float GetZindex() {
		return 50f;
	}
	
	public static void AppQuit() {
		// Writes PlayerPrefs to disk, including the saved email and name.
		PlayerPrefs.Save();
		Debug.Log("VPrizes: app quit");
	}
	
	// The notification bar also calls NotShowingWindow when it goes, so a window still alive counts
	// as up whatever the flag says.
	private static bool IsWindowUp() {
		return showingWindow || window != null;
	}
	
	private static DravoDor_Window OpenWindow(string prefab) {
		// IsWindowUp stays true while this flag is set or while the object kept in window still
		// exists.
		SetShowingWindow();
		// (0.5, 0.5) puts the window at the centre of the screen, which is where the prefabs'
		// pixel insets are measured from.
		window = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), new Vector3(0.5f, 0.5f, 0f), Quaternion.identity);
		DravoDor_Window w = window.GetComponent<DravoDor_Window>();
		w.SetDestroyer(manager);
		return w;
	}
	
	/// <summary>
	/// Sends {base}{verb}?key=..&amp;query; does nothing (null) before Init or without a server.
	/// </summary>
	private static WWW Request(string verb, string query) {
		if (serverBase == null) {
			return null;
		}
		// Base "s/", verb "play", key "k" and query "tid=7" give "s/play?key=k&tid=7".
		string url = serverBase + verb + "?key=" + Esc(appKey);
		if (!string.IsNullOrEmpty(query)) {
			url += "&" + query;
		}
		return new WWW(url);
	}
	
	private static string Esc(string s) {
		// Null becomes an empty string before escaping, so a missing token or email still yields
		// an empty parameter.
		return WWW.EscapeURL(s ?? string.Empty);
	}
	
	private static void Raise(Action e) {
		// An event with no subscribers is null, so it is invoked only when something listens.
		if (e != null) {
			e();
		}
	}
	
	// JSON objects become Hashtables, arrays ArrayLists, and every other value its text.
	private static object ToObject(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable h = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) {
				h[p.Name] = ToObject(p.Value);
			}
			return h;
		case JsonValueKind.Array:
			ArrayList a = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray()) {
				a.Add(ToObject(item));
			}
			return a;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Null:
		case JsonValueKind.Undefined:
			return null;
		default:
			// Numbers and booleans keep their JSON text, so 2.50 stays "2.50" and true becomes
			// "true".
			return e.GetRawText();
		}
	}
}
