/*
 * Runs the game from main menu to game over and back, and holds the tuning values other scripts
 * read. Awake restores the stored sound and unlock flags, builds the current character into the
 * camera, title and tutorial slots, and subscribes to the prize service events. Play hides the
 * menu and shows the tap prompt. StartGame then moves Game.gameState from Start to Playing, and
 * OnCollidedWithObstacle moves it to GameOver and opens the results window. Pressing OK there
 * picks the next character and rebuilds the menu. A current and a previous modal gate most button
 * handlers, so those handlers act only while the Game modal is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, and Player reaches the manager through it; the last GameManager to run Awake
	/// is the one used.
	/// </summary>
	internal static GameManager instance;

	/// <summary>
	/// Static so movers read it without a reference; HurdleMovement moves hurdles left by this many
	/// units per second.
	/// </summary>
	public static float playerSpeed = 160f;
	public static float gapBetweenHurdles = 3.5f;
	public static float gravity = 22f;
	public static float impulseForce = 16000f;

	/// <summary>
	/// Raised by one in IncScore for each destroyed obstacle and zeroed by ResetScore; ShowGameOver
	/// turns it into a medal.
	/// </summary>
	internal int currentScore;
	/// <summary>
	/// Raised by CollectObj when the player enters a score zone.
	/// </summary>
	internal int currentCoins;
		
	/// <summary>
	/// Three copies of the chosen character: playerObj plays, and the other two decorate the title
	/// and tutorial screens. LoadPlayer replaces all three together.
	/// </summary>
	private GameObject playerObjTitle;
	private GameObject playerObjTutorial;
	private GameObject playerObj;

	public GameObject CenterCam;
	public tk2dTextMesh textScore;
		
	public GameObject tapToStart;

	public GameObject GameOverWindow;

	public GameObject shopWindow;
	public GameObject rateWindow;
	public GameObject shareWindow;
	
	public GameObject btnVillains;
	public GameObject btnRate;
	public GameObject btnFree;
	
	public float playerPosY = 171f;
	public float playerPosX = -80f;

	public int maxgroundtypes = 1;
		
	public Transform centerObject;

	public Transform titleCharacter;
	public Transform tutorialCharacter;
	
	public GameObject btnMusicON;
	public GameObject btnMusicOFF;
		
	/// <summary>
	/// ShowModal keeps one step of history, so a Hide method returns to whatever was current before
	/// the last window opened.
	/// </summary>
	private CModalWindow currentModal;
	private CModalWindow previousModal;
	
	private InputScript inputManager;
	/// <summary>
	/// StartDelay sets this true 0.3 seconds after the menu hides or the game over window opens; a
	/// collision and ShowGameOver set it false.
	/// </summary>
	public bool canStart;
	
	private bool gameLoaded;
	
	/// <summary>
	/// playtimes counts runs and is saved on game over. ingameadcounter also counts runs and goes
	/// back to 0 at the game over where it equals ingameadtimes, for example on the eighth run.
	/// </summary>
	private int playtimes;
	private int ingameadcounter;
	private int ingameadtimes = 8;
	private int ingameadtype = 1;
	
	private string pushDeviceToken = string.Empty;
	
	public Transform[] players;
	public Transform[] playersTitle;
	public Transform[] playersTutorial;
	
	public PlayerType playerType;
	
	public GameObject mainMenu;	
	
	public WorldGenerator worldGenerator;
	
	private GameObject welcomewindowad;
	private WelcomeWindow welcomewindowManager;
	private bool cantclick;
	
	void dismissingViewControllerEvent(){
		AdsManager.ShowGameOverAds();
	}
   
	public bool IsModal (CModalWindow cm){
		return (currentModal == cm);
	}
	
	void ShowModal (CModalWindow cm){ 
		previousModal = currentModal;
		currentModal = cm;
	}
   
	/// <summary>
	/// Keeps the push token in memory, saves it in PlayerPrefs under "pt" and passes it to the
	/// prize service.
	/// </summary>
	void remoteRegistrationSucceeded(string deviceToken){
		pushDeviceToken = deviceToken;
		PlayerPrefs.SetString("pt",deviceToken);
		VPrizes.SetPushNotificationId(deviceToken);
	}
	
	private void InitNotifications(){ }
	
	/// <summary>
	/// The stored soundoff value decides the direction: 1 turns sound on, and any other value,
	/// including none stored, turns it off.
	/// </summary>
	public void PressMusic() {
		if(PlayerPrefs.GetInt("soundoff")==1){
			EnableSound();
		} else {
			DisableSound();
		}
	}
	
	/// <summary>
	/// Saves the choice, mutes the music and swaps the toggle buttons so only the OFF button shows.
	/// </summary>
	public void DisableSound(){
		PlayerPrefs.SetInt("soundoff",1);
		SoundManager.MuteMusic(true);
		btnMusicOFF.SetActive(true);
		btnMusicON.SetActive(false);
	}
	
	public void EnableSound(){
		PlayerPrefs.SetInt("soundoff",0);
		SoundManager.MuteMusic(false);
		btnMusicOFF.SetActive(false);
		btnMusicON.SetActive(true);
		
	}
	
	public void PressExit(){
		Application.Quit();
	}
	
	void OnApplicationQuit() {
		FlurryAnalyticsAndroid.endSession();
	}
	
	void OnEnable() {		
	}
	/// <summary>
	/// Removes the handlers that Awake added.
	/// </summary>
	void OnDisable() {		
		VPrizes.playTournamentEvent -= playTournamentSucceed;
		VPrizes.noTournamentAvailableEvent -= noTournamentAvailableSucceed;
		VPrizes.dontPlayTournamentEvent -= dontPlayTournamentSucceed;
		
		VPrizes.creditBalanceSucceedEvent -= creditBalanceSucceed;
		VPrizes.debitBalanceSucceedEvent -= debitBalanceSucceed;
		
	}
	
	/// <summary>
	/// Hides the shop button only when the pack flag is 1, but unlocks the villains in Characters
	/// either way.
	/// </summary>
	public void UnlockVillains(){
		if(PlayerPrefs.GetInt("bvillainspack")==1){ //Desbloquear villanos
			btnVillains.SetActive(false);
		}
		Characters.instance.UnlockVillains();
	}
	
	/// <summary>
	/// Each array is indexed by (int)p, so players, playersTitle and playersTutorial must list
	/// characters in PlayerType order. Only playerObj is checked before the destroys, because all
	/// three copies are created together. The playing copy sits under the camera at (playerPosX,
	/// playerPosY, 20), which is (-80, 171, 20) by default, and is handed to the input script.
	/// </summary>
	void LoadPlayer(PlayerType p) {
		if(playerObj!=null){
			Destroy(playerObj);
			Destroy(playerObjTitle);
			Destroy(playerObjTutorial);
		}

		Transform myTPlayer = Instantiate(players[(int)p], Vector3.zero, Quaternion.identity) as Transform;
		myTPlayer.parent =CenterCam.transform;
		myTPlayer.localPosition = new Vector3(playerPosX, playerPosY, 20f);
		playerObj = myTPlayer.gameObject;
		
		Transform myTPlayerTitle = Instantiate(playersTitle[(int)p], Vector3.zero, Quaternion.identity) as Transform;
		myTPlayerTitle.parent = titleCharacter;
		myTPlayerTitle.localPosition = Vector3.zero;
		
		playerObjTitle = myTPlayerTitle.gameObject;
		
		Transform myTPlayerTutorial = Instantiate(playersTutorial[(int)p], Vector3.zero, Quaternion.identity) as Transform;
		myTPlayerTutorial.parent = tutorialCharacter;
		myTPlayerTutorial.localPosition = Vector3.zero;
		playerObjTutorial = myTPlayerTutorial.gameObject;
		inputManager.SetPlayer(playerObj);
	}
	
	/// <summary>
	/// The order matters. The components are fetched before LoadPlayer, which calls
	/// inputManager.SetPlayer, and Characters is initialized before its current character is read.
	/// The playing copy stays hidden until the menu closes.
	/// </summary>
	void Awake() {
		instance = this;
		Application.targetFrameRate = 60;
		
		// Both start at Game, so the first Hide method returns to the menu state.
		currentModal = CModalWindow.Game;
		previousModal = CModalWindow.Game;
		
		worldGenerator = gameObject.GetComponent<WorldGenerator>();
		inputManager = gameObject.GetComponent<InputScript>();
		
		if(PlayerPrefs.GetInt("soundoff")==1){
			DisableSound();
		}
		
		if(PlayerPrefs.GetInt("bvillainspack")==1){ //Desbloquear villanos
			btnVillains.SetActive(false);
		}

		// The stored flag picks whether Rate or Free shows. It flips on every visit, here and in
		// ShowMainMenu, so the two buttons alternate.
		if(PlayerPrefs.GetInt("shownrate")==1){
			PlayerPrefs.SetInt("shownrate",0);
			btnRate.SetActive(false);
			btnFree.SetActive(true);
		} else {
			PlayerPrefs.SetInt("shownrate",1);
			btnRate.SetActive(true);
			btnFree.SetActive(false);
		}
		
		Characters.instance.Initialize();
		playerType = (PlayerType)Characters.instance.GetCharacter();
		LoadPlayer(playerType);
		playerObj.SetActive(false);
		
		VPrizes.playTournamentEvent += playTournamentSucceed;
		VPrizes.noTournamentAvailableEvent += noTournamentAvailableSucceed;
		VPrizes.dontPlayTournamentEvent += dontPlayTournamentSucceed;
		VPrizes.creditBalanceSucceedEvent += creditBalanceSucceed;
		VPrizes.debitBalanceSucceedEvent += debitBalanceSucceed;
		
		VPrizes.ShowTournament();
   
		InitNotifications();
		
		VPrizes.ShowTournament();
		// Banners show only when the remote variable exists and parses to a non-zero integer; a
		// non-numeric value makes int.Parse throw.
		if(VPrizes.GetVar("bannerads")!=null && int.Parse(VPrizes.GetVar("bannerads"))!=0){
			AdsManager.ShowBanner();
		}
		
		GameLoaded(true);
		
	}
	
	
	/// <summary>
	/// Jitters the camera anchor vertically times times, splitting shakeSpeed seconds evenly. For
	/// ShakeCamera, 0.3 s over 6 steps waits 0.05 s per step, with offsets in -16..16 pixels. The x
	/// offset is kept during the shake, and both axes reset to zero at the end.
	/// </summary>
	IEnumerator CameraShaker(float shakeRange, int times, float shakeSpeed) {
		tk2dCameraAnchor tk = CenterCam.GetComponent<tk2dCameraAnchor>();
		float fxdelay = shakeSpeed/times;
		for(int i=0; i<times; i++){
            tk.AnchorOffsetPixels = new Vector2(tk.AnchorOffsetPixels.x, Random.Range(-shakeRange,shakeRange));
            yield return new WaitForSeconds(fxdelay);
        }
		tk.AnchorOffsetPixels = Vector2.zero;
	}
	
	IEnumerator StartDelay(float d) {
		yield return new WaitForSeconds(d);
		canStart = true;
	}	
	
	public void PressFREE() {
		if(IsModalGame()){
			AdsManager.CacheMainAds();
			AdsManager.ShowMainAds();			
		}
	}
	
	public void RateGame(){
		// Opens the page for the current store; any other store opens nothing.
		if (VPrizes.currentStore == DravoDorPlatform.GooglePlay){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.obvinor.tinyfathero");
		} else if (VPrizes.currentStore == DravoDorPlatform.AmazonAppStore){
			Application.OpenURL("amzn://apps/android?p=com.obvinor.tinyfathero");
		}
	}
	
	void PressRate() {
		if(IsModalGame()){
			RateGame();
		}
	}
	
	/// <summary>
	/// Builds a feed dialog URL in which only the text, the link and the redirect are URL-escaped.
	/// </summary>
	string GetShareFBString(string t, string link){
		return "https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID"+
			"&display=popup"+
			"&description="+ WWW.EscapeURL(t)+
			"&link=" + WWW.EscapeURL(link) +
			"&redirect_uri=" + WWW.EscapeURL("http://studio.example/fbpage/");
	}
	
	public void ShareGame(){
		// The current store picks the tag and the link added; any other store opens nothing.
		string t = "My Tiny Fat Hero score is "+currentScore + " @studiogames";
		
		if(VPrizes.currentStore==DravoDorPlatform.GooglePlay){ // Google Play
			EtceteraAndroid.showWebView(GetShareFBString(t + " @GooglePlay","http://bit.ly/X2vY1E"));
		} else if(VPrizes.currentStore==DravoDorPlatform.AmazonAppStore){
			EtceteraAndroid.showWebView(GetShareFBString(t + " @AmazonAppStore","http://studio.example/a/?q=37&from=arksaver"));
		}
	}
	
	void PressShareGameOver() {
		ShareGame();
	}
		
	/// <summary>
	/// The next character is saved before ShowMainMenu loads playerType. The game over counter is
	/// saved, and when it reaches the stored threshold it resets and an ad shows. With no threshold
	/// stored, GetInt returns 0, so an ad shows every time.
	/// </summary>
	public void PressGameOverOK() {		
		playerType = (PlayerType)Characters.instance.GetNextCharacter();
		Characters.instance.SetCurrentCharacter((int)playerType);
		ShowMainMenu();
		
		PlayerPrefs.SetInt("timesgameover",PlayerPrefs.GetInt("timesgameover")+1);
		if(PlayerPrefs.GetInt("timesgameover")>=PlayerPrefs.GetInt("timestoshowgoads")){
			PlayerPrefs.SetInt("timesgameover",0);
			AdsManager.ShowGameOverAds();
		}
	}
	
	public void PressHighscore() {
		if(IsModalGame()){
			FlurryAnalyticsAndroid.logEvent("Press Leaderboards", false);			
		}		
	}
	
	/// <summary>
	/// Counts the device as online only when reachability is not NotReachable and its reported
	/// address is not loopback.
	/// </summary>
	bool CheckInternetConnection(){
		return (Application.internetReachability != NetworkReachability.NotReachable && Network.player.ipAddress!="127.0.0.1");
	}
	
	public void PressMoregames() {
		if(CheckInternetConnection()){
			if(IsModalGame()){
				FlurryAnalyticsAndroid.logEvent("Press More Games", false);			
				if (VPrizes.currentStore == DravoDorPlatform.GooglePlay) { // Google Play
					EtceteraAndroid.showWebView("http://studio.example/androidgames.php?from=tinyfathero");
				}  else if (VPrizes.currentStore == DravoDorPlatform.AmazonAppStore) {
					EtceteraAndroid.showWebView("http://studio.example/amazongames.php?from=tinyfathero");
				} else if(VPrizes.currentStore == DravoDorPlatform.SamsungStore){
					EtceteraAndroid.showWebView("http://studio.example/samsunggames.php?from=tinyfathero");
				}
				
				
			}
		}
	}
	
	bool IsModalGame(){
		return IsModal(CModalWindow.Game);
	}
	
	public void PressPlay() {
		if(IsModalGame()){		
			HideMainMenu();			
		}		
	}
	
	void NextPlayerType(){
	}
	
	public void PressVillains() {
		if(IsModalGame()){		
			ShowShop();
		}
		
	}
	
	/// <summary>
	/// Repeats the Rate/Free swap from Awake, then reloads the character and returns the modal to
	/// Game. Input is disabled while the menu shows, and the world is reset with the state set back
	/// to Start.
	/// </summary>
	void ShowMainMenu() {
		if(PlayerPrefs.GetInt("shownrate")==1){
			PlayerPrefs.SetInt("shownrate",0);
			btnRate.SetActive(false);
			btnFree.SetActive(true);
		} else {
			PlayerPrefs.SetInt("shownrate",1);
			btnRate.SetActive(true);
			btnFree.SetActive(false);
		}
		
		
		NextPlayerType();
		LoadPlayer(playerType);
		
		ShowModal(CModalWindow.Game);
		
		playerObj.SetActive(false);
		inputManager.enabled = false;
		
		mainMenu.SetActive(true);
		mainMenu.transform.localPosition = new Vector3(0f,0f, 20f);
		
		worldGenerator.RestartWorld();
		Game.gameState = Game.GameState.Start;
	}
	
	void HideMainMenu() {
		mainMenu.transform.Translate(new Vector3(5000f, 0f,-2f));
		mainMenu.SetActive(false);
		
		ShowTapToStart();
		StartCoroutine(StartDelay(.3f));

	}
	
	/// <summary>
	/// Preloads the game over ads, then shows the player and turns input on.
	/// </summary>
	void ShowTapToStart() {
		AdsManager.CacheGameOverAds();
		
		playerObj.SetActive(true);		
		inputManager.enabled = true;
		tapToStart.transform.localPosition= new Vector3(0f, 267f, 20f);
		tapToStart.SetActive(true);
	}
	
	void ShakeCamera(){
		StartCoroutine(CameraShaker(16f, 6, .3f));
	}
	
	public void CollectObj() {
		currentCoins++;
		SoundManager.PlaySFX(SoundManager.Load("coin7"));
	}
	
	/// <summary>
	/// Commit makes the tk2d text mesh rebuild with the new text.
	/// </summary>
	public void IncScore() {
		currentScore++;		
		textScore.text = currentScore.ToString();
		textScore.Commit();
	}
	
	public void ResetScore() {
		currentScore = 0;
		currentCoins = 0;
		textScore.text = currentScore.ToString();
		textScore.Commit();
	}
	
	void Start () {
		worldGenerator.GenerateStart();
		Game.gameState = Game.GameState.Start;
	}
	
	public void AddObstacle(){
		worldGenerator.AddObstacle(0);
	}
	
	public void AddGround() {
		// The integer Random.Range excludes its maximum, so with maxgroundtypes at 1 the type is
		// always 0.
		int groundtype = UnityEngine.Random.Range(0,maxgroundtypes);
		worldGenerator.AddGround(groundtype);
	}
	
	/// <summary>
	/// Restarts in place without the menu: the world, the player animation and the score reset, and
	/// the tap prompt shows again.
	/// </summary>
	internal void RestartGame() {
		worldGenerator.RestartWorld();
		Player.instance.Reinit();
		ResetScore();
		ShowGameUI();
		Game.gameState = Game.GameState.Start;
		ShowTapToStart();
	}

	/// <summary>
	/// The shop, rate and share windows share scale 0.6 and position (0, 304, 10), and each is told
	/// by SendMessage to fill itself. SendMessage logs an error if nothing on the window receives
	/// the message.
	/// </summary>
	void ShowShop(){
		ShowModal(CModalWindow.Shop);

		shopWindow.transform.localScale = new Vector3(.6f,.6f,.6f);
		shopWindow.transform.localPosition = new Vector3(0f,304f,10f);
		shopWindow.SetActive(true);
		shopWindow.SendMessage("ShowShop");					
	}
	
	/// <summary>
	/// Returns to the modal that was current before the shop opened.
	/// </summary>
	public void HideShop(){
		shopWindow.SetActive(false);

		ShowModal(previousModal);
	}
	
	void ShowRate(){
		ShowModal(CModalWindow.Rate);
		
		rateWindow.transform.localScale = new Vector3(.6f,.6f,.6f);
		rateWindow.transform.localPosition = new Vector3(0f,304f,10f);
		rateWindow.SetActive(true);
		rateWindow.SendMessage("ShowRate");					
	}
	
	void ShowShare(){
		ShowModal(CModalWindow.Share);
		
		shareWindow.transform.localScale = new Vector3(.6f,.6f,.6f);
		shareWindow.transform.localPosition = new Vector3(0f,304f,10f);
		shareWindow.SetActive(true);
		shareWindow.SendMessage("ShowShare");					
	}
	
	public void HideRate(){
		rateWindow.SetActive(false);
		ShowModal(previousModal);
	}
	public void HideShare(){
		shareWindow.SetActive(false);
		ShowModal(previousModal);
	}
	
	/// <summary>
	/// Called once per death from OnCollidedWithObstacle. A score above 20 gives medal 2, 11 to 20
	/// gives 1, and anything else gives 0; for example, 15 gives 1.
	/// </summary>
	void ShowGameOver() {
		HideGameUI();
		
		canStart = false;

		ShowModal(CModalWindow.GameOver);
		GameOverWindow.SetActive(true);
		
		PlayerPrefs.SetInt("playtimes",playtimes);
		
		SoundManager.PlaySFX(SoundManager.Load("block_smash_rnd_01"));
		
		if(ingameadcounter==ingameadtimes){
			ingameadcounter = 0;
		}

		int medaltype;
		
		if(currentScore>20){
			medaltype = 2;
		} else if(currentScore>10){ //Medalla de plata
			medaltype = 1;
		} else {
			medaltype = 0;
		}
		GameOver.instance.ShowGameOver(currentScore,medaltype);
		
		// Only when the remote goldtime is 1. If asrt is 1 and assh is 0, every eighth game over
		// opens the share window. If asrt is 0, every eighth opens the rate window. The saved
		// counters reset to 0 on reaching 8.
		if(VPrizes.GetVar("goldtime")!=null && int.Parse(VPrizes.GetVar("goldtime"))==1){

			if(PlayerPrefs.GetInt("asrt")==1 && PlayerPrefs.GetInt("assh")==0){  //Show share
				int cnt = PlayerPrefs.GetInt("ptsh")+1;
				PlayerPrefs.SetInt("ptsh",cnt);
				if(cnt==8){
					PlayerPrefs.SetInt("ptsh",0);
					ShowShare();
				}
			} else if(PlayerPrefs.GetInt("asrt")==0) {  //Show rate
				int cnt = PlayerPrefs.GetInt("ptrt")+1;
				PlayerPrefs.SetInt("ptrt",cnt);
				if(cnt==8){
					PlayerPrefs.SetInt("ptrt",0);
					ShowRate();
				}
			}
		}
		
		StartCoroutine(StartDelay(.3f));
	}
	
	void ShowGameUI() {
		textScore.gameObject.SetActive(true);
	}
	void HideGameUI() {
		textScore.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Does nothing unless the state is Start, so taps during a run or after game over are ignored.
	/// Counts the run, zeroes the score, switches to Playing and asks the world generator for its
	/// first pieces.
	/// </summary>
	internal void StartGame() {
		if (Game.gameState == Game.GameState.Start) {		
			tapToStart.SetActive(false);
			playtimes++;
			ingameadcounter++;
			
			ResetScore();
			Game.gameState = Game.GameState.Playing;
			ShowGameUI();
			Player.instance.StartMoving();
			
			worldGenerator.GenerateInitialWorld();	
		}
		
		
	}
	
	/// <summary>
	/// Scores one point and sends Killed to the object given, which Player takes as the obstacle
	/// collider's parent.
	/// </summary>
	internal void DestroyObstacle(GameObject o) {
		IncScore();
		o.SendMessage("Killed");
	}
	
	/// <summary>
	/// The state check means only the first overlap in a run ends it. The state changes before Die
	/// and ShowGameOver, and the high score keeps the larger value.
	/// </summary>
	internal void OnCollidedWithObstacle() {
		if (Game.gameState != Game.GameState.Playing)
			return;
		
		canStart = false;
		Game.gameState = Game.GameState.GameOver;
		Game.highScore = Mathf.Max(Game.highScore,currentScore);
		Player.instance.Die();
		ShowGameOver();
		ShakeCamera();
	}
	
	private void GameLoaded(bool withNetwork){
		gameLoaded = true;		
	}
	
	
	/// <summary>
	/// Spawns the AdWindow prefab from Resources, points its callback at this object and sets
	/// cantclick until CloseAdWindow clears it.
	/// </summary>
	private void LoadWelcomeWindow(string custombanner,int action, string actionurl){
		cantclick = true;
		
		welcomewindowad = (GameObject)Instantiate(Resources.Load("AdWindow"),new Vector3(0.5f,0.5f,1),Quaternion.identity);

		welcomewindowManager = welcomewindowad.GetComponent<WelcomeWindow>();
		welcomewindowManager.callback = gameObject;
		welcomewindowManager.actionurl = actionurl;
		welcomewindowManager.LoadBanner(custombanner,action);
	}

	
	private void PressAdWindow(bool frombuy){
		CloseAdWindow(frombuy);
	}
	
	/// <summary>
	/// Clears the window's background, destroys it and preloads the main ads again.
	/// </summary>
	private void CloseAdWindow(bool frombuy){
		welcomewindowManager.DestroyBG();
		cantclick = false;
		Destroy(welcomewindowad);

		AdsManager.CacheMainAds();
	}

	// Transación exitosa de depósito
	private void creditBalanceSucceed(string currency, double credits){

	}
	// Transación exitosa de extracción
	private void debitBalanceSucceed(string currency, double credits){
	}
	
	
	private void ShowMainAds(){
		AdsManager.ShowMainAds();	
		AdsManager.ShowBanner();
	}
	
	
	private void noTournamentAvailableSucceed() {  // No hay torneos dispobibles, o no se pudo conectar o porque usó todos los intentos posibles en el día.
	}
	
	private void dontPlayTournamentSucceed() {     // No jugó este torneo (se llama al retomar la aplicación)
	}
	
	private void playTournamentSucceed() {
	}
}
