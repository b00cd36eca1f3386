/*
 * Runs one pop-up window for tournaments, score posting, rewards and social tournaments, built
 * from child GUITexture and GUIText objects laid out for a 640-pixel-high design and rescaled for
 * the real screen. A caller fills the labels through the setters and starts a banner loader; the
 * loader downloads an image and, once everything the window type needs has arrived, calls
 * ShowWindow, which turns on that type's children and marks the window visible. While visible,
 * OnGUI draws immediate-mode text fields for email and name, and Update hit-tests mouse clicks
 * against the children, passing most button results on to DravoDor. Closing goes through
 * DestroyMe, which hides the window, frees the downloaded textures and messages the destroyer
 * object.
 */
using UnityEngine;
using System.Collections;
using DravoDor = VPrizes;
using DravoDor_Util = VPrizes_Util;


/// <summary>
/// Awake, ShowWindow, OnGUI and Update all branch on this value to decide which children they
/// scale, show, draw or hit-test.
/// </summary>
public enum DravoDorWindowType
{
	Compete,					// Used for the window that has Play button and starts the Tournament
	ScorePostedRegister,		// Used for the pop-up register window after a Score is posted
	ScorePosted,				// Used for the register window for the pop-up after a Score is posted incase no mail is found
	Reward,						// Used for the Reward Pop up Window type.
	SocialTournament			// Used for the SocialTournament pop up window after the game's gameover
}


/// <summary>
/// One pop-up of a given DravoDorWindowType. Awake scales the children for the screen, the
/// Load*Banner coroutines download images and then show the window, and Update hit-tests clicks
/// against the child GUITextures.
/// </summary>
public class DravoDor_Window : MonoBehaviour {
	public DravoDorWindowType windowType; 		// What type of window is this.
	
	// Children
	public GameObject btnAction;			// CONTINUE/PLAY BUTTON
	public GameObject btnEditEmail;			// EditBox Email
	public GameObject btnEditName;			// EditBox Name
	public GameObject btnClose;				// EXIT BUTTON
	public GameObject btnTerms;				// Terms BUTTON
	public GameObject btnDravoDor;			// DravoDor BUTTON
	/// <summary>
	/// Replaced by a newly created GameObject whenever a banner loader gets a non-empty URL, and
	/// destroyed by DestroyBG.
	/// </summary>
	public GameObject bg;					// BG for botton and last image - card or banner
	public GameObject labelTimeleft;		// Text: Time Left
	public GameObject labelTitle;			// Text: Title
	public GameObject labelBody;			// Text: Enter Name (to place in highscores)
	public GameObject labelPlayerPosition;	// Text: Current Rank - 35th The highest you have been with 15742 points
	public GameObject labelTerms;			// Text: *See Tournament info for sponsor's requirement
	public GameObject labelAction;			// Text: Continue / Play
	public GameObject labelEmailtip;		// Text: Tip Help over Email
	public GameObject labelNametip;			// Text: Tip Help over Name
	/// <summary>
	/// Replaced by LoadRewardBarDyn when its URL is non-empty; DestroyBG frees its texture if it is
	/// set.
	/// </summary>
	public GameObject bottomBar;			// The bottom bar for reward window only.
	public GameObject dark;					// Darken the background
	
	// New attributes
	private GameObject destroyer;			// Object to Destroy
	private Transform myTransform;			// Transform to adapt screen position
	/// <summary>
	/// Computed once in Awake from the 640 design height and multiplied into every text-field rect,
	/// font size and label offset; it is not recomputed afterwards.
	/// </summary>
	private float ratio;					// Keep ratio to display same fontsize for all resolutions
	/// <summary>
	/// Update's Compete branch starts the tournament only when this is 0.
	/// </summary>
	private int banneraction;				// What the button should do depending on which banner was loaded
	/// <summary>
	/// Update ignores every click until a banner loader sets this.
	/// </summary>
	private bool isBannerLoaded;			// When the banner is loaded it's true
	/// <summary>
	/// Set on the close paths just before DestroyMe; once true, Update ignores further clicks.
	/// </summary>
	private bool isLocked;					// While the window is closing
	/// <summary>
	/// Holds the last argument given to ShowWindow; OnGUI draws the text fields only while it is
	/// true.
	/// </summary>
	private bool isWindowVisible;			// Check if window is visible
	private bool bottomBarLoaded;			// When the reward bottom bar is loaded it's true

	private GUIText textEmail;				// The Email to gather to send emails.
	private GUIText textName;				// The Name to gather to put on highscores
	
	// Skin
	private GUISkin windowSkin;				// Skin (font type, text color, etc.) for window
	/// <summary>
	/// Holds whichever GUI.skin was active before OnGUI installed windowSkin, so it can be put back
	/// when restoreSkin is set.
	/// </summary>
	private GUISkin backupSkin;				// Backup skin if other GUI is found
	
	// Other
	private const float defaultfontSize = 30f; 	// defaultfontSize to determine adaption ratio
	/// <summary>
	/// Reference screen height in pixels for all design coordinates used by this window and the
	/// util adapters.
	/// </summary>
	private const float defaultHeight = 640f; 	// default Height to determine adaption ratio
	
	// Save Email and Name
	public string stringToEditEmail = string.Empty;
	public string stringToEditName = string.Empty;
	
	// URL for the Action Button
	private static string actionURL;
	
	// Check which texteditor to focus
	private bool focusEmailTextfield = false;
	/// <summary>
	/// Set from Update by PressEditEmail and PressEditName and consumed on the next OnGUI pass,
	/// because GUI.FocusControl only works inside OnGUI.
	/// </summary>
	private bool focusNameTextfield = false;
	
	// Restore Skin
	private bool restoreSkin = false;
	
	// Check which is the current textfield - determine which textfield becomes the keyboard.done
	private int currentTextfield = 0;
	
	/// <summary>
	/// Native keyboard opened for the focused field; its text is copied into the field chosen by
	/// currentTextfield (1 email, 2 name, 0 none yet) once it reports done.
	/// </summary>
	TouchScreenKeyboard touchKeyboard;
	
	// Updates Textfields
	void OnGUI()
	{
		// Player Email and Name textfields.
		if(this.isWindowVisible)
		{
			// The two score windows share one layout: an email field and a name field stacked 59
			// design pixels apart.
			if(windowType == DravoDorWindowType.ScorePostedRegister || windowType == DravoDorWindowType.ScorePosted)
			{
				// Update GUISkin
				if(GUI.skin != windowSkin && ! this.restoreSkin)
				{
					// Saves the skin in use before switching, so the saved one can be reassigned
					// once restoreSkin is true.
					this.backupSkin = GUI.skin;
					GUI.skin = windowSkin;
				}
				else if(this.restoreSkin)
				{
					GUI.skin = backupSkin;
				}
				
				// Window centre in screen pixels, since the transform holds viewport fractions: x
				// 0.5 on a 1280-wide screen gives xm 640, so at ratio 1 the email field spans 375
				// to 805.
				float xm = Screen.width*myTransform.position.x;
				float ym = Screen.height*myTransform.position.y;
			
				GUI.SetNextControlName("EmailTextfield");
				// The returned string replaces the field each frame, which is how typing is
				// captured in immediate-mode GUI; input is capped at 200 characters.
				stringToEditEmail = GUI.TextField( new Rect(xm-265*ratio,ym+105*ratio,430*ratio,60*ratio), stringToEditEmail, 200);

				GUI.SetNextControlName("NameTextfield");
				stringToEditName = GUI.TextField( new Rect(xm-265*ratio, ym+164*ratio, 430*ratio, 60*ratio), stringToEditName, 200);
				
				// Because of the else-if, when both flags are set the name request waits one more
				// frame after the email one is handled.
				if(focusEmailTextfield)
				{
					this.focusEmailTextfield = false;
					this.currentTextfield = 1;
					GUI.FocusControl("EmailTextfield");
					
					// On touch devices a native keyboard opens with the field's current text, with
					// autocorrection on and multiline off.
					if(DravoDor.UsingTouchScreen() ){
						this.touchKeyboard = TouchScreenKeyboard.Open(this.stringToEditEmail,TouchScreenKeyboardType.Default,true,false);
					}
				}
				else if(focusNameTextfield)
				{
					this.focusNameTextfield = false;
					this.currentTextfield = 2;
					GUI.FocusControl("NameTextfield");
					
					if(DravoDor.UsingTouchScreen() ){
						this.touchKeyboard = TouchScreenKeyboard.Open(this.stringToEditName,TouchScreenKeyboardType.Default,true,false);
					}
				}
				
				// The tip labels act as placeholders, shown only while their field is empty and
				// re-checked every frame.
				if(this.stringToEditEmail != string.Empty)
				{
					this.labelEmailtip.SetActive(false);
				}
				else
				{
					this.labelEmailtip.SetActive(true);
				}
				
				if(this.stringToEditName != string.Empty)
				{
					this.labelNametip.SetActive(false);
				}
				else
				{
					this.labelNametip.SetActive(true);
				}
		
				// When touchkeyboard is done
				if(this.touchKeyboard != null && this.touchKeyboard.done){
					
					// currentTextfield picks which field receives the keyboard text; with 0 the
					// text is dropped.
					if (this.currentTextfield == 1) {
						this.stringToEditEmail = this.touchKeyboard.text;
					} else if (this.currentTextfield == 2) {
						this.stringToEditName = this.touchKeyboard.text;
					} 
					// Cleared so the same finished keyboard is not copied again next frame, which
					// would overwrite later typing.
					this.touchKeyboard = null;
				}
			}
		}
		
		// Reward windows have only an email field, 332 design pixels wide and 244 below the
		// centre.
		if(this.isWindowVisible && windowType == DravoDorWindowType.Reward)
		{
			// Update GUISkin
			if(GUI.skin != windowSkin && ! this.restoreSkin)
			{
				this.backupSkin = GUI.skin;
				GUI.skin = windowSkin;
			}
			else if(this.restoreSkin)
			{
				GUI.skin = backupSkin;
			}
			
			float xm = Screen.width*myTransform.position.x;
			float ym = Screen.height*myTransform.position.y;
			
			GUI.SetNextControlName("EmailTextfield");
			stringToEditEmail = GUI.TextField( new Rect(xm-266*ratio,ym+244*ratio,332*ratio,60*ratio), stringToEditEmail, 200);
			
			if(focusEmailTextfield)
			{
				this.focusEmailTextfield = false;
				// A field still holding the localized email placeholder is emptied before
				// focusing, so the player starts from a blank field.
				if(stringToEditEmail == DravoDor.GetLocalizedEmailString()) {
					stringToEditEmail = string.Empty;
				}
				this.currentTextfield = 1;
				GUI.FocusControl("EmailTextfield");
				
				if(DravoDor.UsingTouchScreen() ){
					this.touchKeyboard = TouchScreenKeyboard.Open(this.stringToEditEmail,TouchScreenKeyboardType.Default,true,false);
				}
			}
			
			if(this.stringToEditEmail != string.Empty)
			{
				this.labelEmailtip.SetActive(false);
			}
			else
			{
				this.labelEmailtip.SetActive(true);
			}
			
			// When touchkeyboard is done
			if(this.touchKeyboard != null && this.touchKeyboard.done){
				
				if (this.currentTextfield == 1) {
					this.stringToEditEmail = this.touchKeyboard.text;
				}
				this.touchKeyboard = null;
			}
		}
		
	}
	
	public void SetDestroyer (GameObject g)
	{
		this.destroyer = g;
	}
	
	public void SetTimeleft (string s)
	{
		this.labelTimeleft.GetComponent<GUIText>().text = s;
	}
	
	/// <summary>
	/// The offsets are in 640-high design pixels and are scaled by ratio here. col is a hex colour
	/// string read by DravoDor_Util.HexToRGB.
	/// </summary>
	public void SetBody(string s, float xm, float ym,string col){
		GUIText gtext = this.labelBody.GetComponent<GUIText>();
	
		gtext.color = DravoDor_Util.HexToRGB(col);
		gtext.text = s;
		gtext.pixelOffset = new Vector2(xm*ratio, ym*ratio);
	}
	
	/// <summary>
	/// Changes the text only; the colour and offset set earlier stay as they were.
	/// </summary>
	public void SetBody (string s)
	{
		this.labelBody.GetComponent<GUIText>().text = s;
	}
	
	/// <summary>
	/// Offsets scale like SetBody's: xm 10 at ratio 1.5 becomes a 15-pixel horizontal offset.
	/// </summary>
	public void SetPlayerPosition (string s, float xm, float ym, string col)
	{
		GUIText gtext = this.labelPlayerPosition.GetComponent<GUIText>();
	
		gtext.color = DravoDor_Util.HexToRGB(col);
		gtext.text = s;
		gtext.pixelOffset = new Vector2(xm*ratio, ym*ratio);
	}
	
	public void SetPlayerPosition (string s)
	{
		this.labelPlayerPosition.GetComponent<GUIText>().text = s;
	}
	
	public void SetTitle (string s)
	{
		this.labelTitle.GetComponent<GUIText>().text = s;
	}
	
	/// <summary>
	/// Sets colour and text only; the title keeps its laid-out position.
	/// </summary>
	public void SetTitle(string s, string col)
	{
		GUIText gtext = this.labelTitle.GetComponent<GUIText>();
		
		gtext.color = DravoDor_Util.HexToRGB(col);
		gtext.text = s;
	}
	
	public void SetEmailtip (string s)
	{
		this.labelEmailtip.GetComponent<GUIText>().text = s;
	}
	
	public void SetNametip (string s)
	{
		this.labelNametip.GetComponent<GUIText>().text = s;
	}
	
	/// <summary>
	/// Only the string changes; tip visibility follows on the next OnGUI pass or ShowWindow call.
	/// </summary>
	public void SetName (string s)
	{
		this.stringToEditName = s;
	}
	
	public void SetAction (string s)
	{
		this.labelAction.GetComponent<GUIText>().text = s;
	}
	
	public void SetTerms (string s)
	{
		this.labelTerms.GetComponent<GUIText>().text = s;
	}
	
	public void SetEmail (string s)
	{
		this.stringToEditEmail = s;
	}
	
	/// <summary>
	/// Runs as a coroutine on this MonoBehaviour, so it stops if the object is destroyed or
	/// deactivated before the download completes.
	/// </summary>
	public void LoadRewardBanner(string customurl, int action)
	{
		this.StartCoroutine(this.LoadRewardBannerDyn(customurl, action));
	}
	
	private IEnumerator LoadRewardBannerDyn(string customurl, int action)
	{
		// With an empty URL this loader leaves isBannerLoaded false and does not show the window.
		if (customurl != string.Empty) {
				this.bg = new GameObject("windowbg");
				this.bg.AddComponent("GUITexture");
				// A zero scale makes the GUITexture's size come only from pixelInset, in pixels
				// around the viewport point set as its position.
				this.bg.transform.localScale = Vector3.zero;
				// The z value sets draw order among GUI elements, offset by the shared index from
				// DravoDor.GetZindex.
				this.bg.transform.position = new Vector3(0.5f, 0.5f, 14f + DravoDor.GetZindex());
				this.bg.transform.parent = this.transform;
				// In design pixels x runs -300 to 300 and y -132 to 308 around the centre; the
				// reward bar uses y -305 to -132, so the two meet edge to edge.
				this.bg.guiTexture.pixelInset = new Rect(-300, -132, 600, 440); // Banner Image Dimensions
				this.bg.guiTexture.enabled = false;
				
				// A 1x1 texture gives LoadImageIntoTexture an existing Texture2D to fill, and it
				// is resized to the downloaded image.
				Texture2D tex2d = new Texture2D(1,1,TextureFormat.ARGB32, false);
				tex2d.Apply();
				this.bg.guiTexture.texture = tex2d;
				
				WWW www = new WWW(customurl);
				// Suspends the coroutine until the request completes.
				yield return www;
				
				www.LoadImageIntoTexture((Texture2D)this.bg.guiTexture.texture);
			
				this.bg.guiTexture.enabled = true;
				// Kept inactive after loading so the banner appears only when ShowWindow activates
				// it along with the other children.
				this.bg.SetActive(false);
			
				// Scales the inset from 640-high design pixels to the screen only after the image
				// is in place.
				DravoDor_Util.AdaptGraphicPixel(this.bg.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			
				this.isBannerLoaded = true;
				
				// The two reward downloads can finish in either order; each checks the other's
				// flag, so whichever completes second calls ShowWindow.
				if (this.bottomBarLoaded) {
					ShowWindow(true);
				}
		}
	}
	
	public void LoadRewardBar(string customurl)
	{
		this.StartCoroutine(this.LoadRewardBarDyn(customurl));
	}
	
	private IEnumerator LoadRewardBarDyn(string customurl)
	{
		if (customurl != string.Empty) {
				this.bottomBar = new GameObject("rewardbar");
				this.bottomBar.AddComponent("GUITexture");
				this.bottomBar.transform.localScale = Vector3.zero;
				this.bottomBar.transform.position = new Vector3(0.5f, 0.5f, 14f + DravoDor.GetZindex());
				this.bottomBar.transform.parent = this.transform;
				// 600 by 173 design pixels, sitting directly under the reward banner's inset.
				this.bottomBar.guiTexture.pixelInset = new Rect(-300, -305, 600, 173); // Banner Image Dimensions
				
				this.bottomBar.guiTexture.enabled = false;
				
				Texture2D tex2d = new Texture2D(1,1,TextureFormat.ARGB32, false);
				tex2d.Apply();
				this.bottomBar.guiTexture.texture = tex2d;
				
				WWW www = new WWW(customurl);
				yield return www;
				
				www.LoadImageIntoTexture((Texture2D)this.bottomBar.guiTexture.texture);
			
				this.bottomBar.guiTexture.enabled = true;
				this.bottomBar.SetActive(false);
			
				this.bottomBarLoaded = true;
				DravoDor_Util.AdaptGraphicPixel(this.bottomBar.guiTexture, 0f, 0f, defaultHeight, this.ratio);
				
				// Mirror of the check in LoadRewardBannerDyn.
				if (this.isBannerLoaded) {
					ShowWindow(true);
				}
		}
	}
	
	public void LoadBanner (string customurl, int action) 
	{
		this.StartCoroutine(this.LoadBannerDyn(customurl, action));
	}
	
	/// <summary>
	/// On the banner for the other window types, the close button is enabled only once the image
	/// has arrived, or at once when there is no image. Clicks are also ignored until isBannerLoaded
	/// is set.
	/// </summary>
	private IEnumerator LoadBannerDyn(string customurl, int action)
	{
		if (customurl != string.Empty) {
				this.bg = new GameObject("appicon");
				this.bg.AddComponent("GUITexture");
				this.bg.transform.localScale = Vector3.zero;
				this.bg.transform.position = new Vector3(0.5f,0.5f, 14f + DravoDor.GetZindex());
				this.bg.transform.parent = this.transform;
				// 604 by 615 design pixels centred on the window point, so x runs -302 to 302 and
				// y -307.5 to 307.5.
				this.bg.guiTexture.pixelInset = new Rect(-302f, -307.5f, 604f, 615f); // Banner Image Dimensions
				this.bg.guiTexture.enabled = false;
				
				Texture2D tex2d = new Texture2D(1,1,TextureFormat.ARGB32, false);
				tex2d.Apply();
				this.bg.guiTexture.texture = tex2d;
				
				WWW www = new WWW(customurl);
				yield return www;
				
				www.LoadImageIntoTexture((Texture2D)this.bg.guiTexture.texture);
			
				this.bg.guiTexture.enabled = true;
		}
		this.btnClose.guiTexture.enabled = true;
		this.isBannerLoaded = true;
		
		// With an empty URL this scales the bg assigned beforehand rather than a downloaded image.
		DravoDor_Util.AdaptGraphicPixel(this.bg.guiTexture, 0f, 0f, defaultHeight, this.ratio);
		ShowWindow(true);
	}
	
	/// <summary>
	/// Each type toggles its own set of children; on show the email and name tips appear only for
	/// empty fields, and hiding turns every listed child off.
	/// </summary>
	public void ShowWindow (bool vis) 
	{
		if(this.windowType == DravoDorWindowType.ScorePosted || this.windowType == DravoDorWindowType.ScorePostedRegister)
		{
			this.btnClose.SetActive(vis);
			this.btnAction.SetActive(vis);
			this.btnEditEmail.SetActive(vis);
			this.btnEditName.SetActive(vis);
			this.dark.SetActive(vis);
			
			this.labelTitle.SetActive(vis);
			this.labelBody.SetActive(vis);
			this.labelPlayerPosition.SetActive(vis);
			
			if(this.stringToEditEmail != string.Empty)
			{
				this.labelEmailtip.SetActive(false);
			}
			else
			{
				this.labelEmailtip.SetActive(vis);
			}
			
			if(this.stringToEditName != string.Empty)
			{
				this.labelNametip.SetActive(false);
			}
			else
			{
				this.labelNametip.SetActive(vis);
			}
		}
		else if(this.windowType == DravoDorWindowType.Compete)
		{
			this.btnClose.SetActive(vis);
			this.btnAction.SetActive(vis);
			this.btnTerms.SetActive(vis);
			this.dark.SetActive(vis);
			
			this.labelTimeleft.SetActive(vis);
			this.labelTitle.SetActive(vis);
		}
		else  if(this.windowType == DravoDorWindowType.Reward)
		{
			this.btnClose.SetActive(vis);
			this.btnAction.SetActive(vis);
			this.bottomBar.SetActive(vis);
			this.bg.SetActive(vis);
			this.dark.SetActive(vis);
			
			this.labelBody.SetActive(vis);
			this.labelAction.SetActive(vis);
			this.labelTerms.SetActive(vis);
			
			if(this.stringToEditEmail != string.Empty)
			{
				this.labelEmailtip.SetActive(false);
			}
			else
			{
				this.labelEmailtip.SetActive(vis);
			}
		}
		else  if(this.windowType == DravoDorWindowType.SocialTournament)
		{
			this.btnClose.SetActive(vis);
			this.btnAction.SetActive(vis);
			this.dark.SetActive(vis);
			
			this.labelTitle.SetActive(vis);
		}
		
		// OnGUI reads this flag, so hiding also stops the text fields from being drawn.
		this.isWindowVisible = vis;
		
		if(vis)
		{
			// Only showing is reported to DravoDor; hiding makes no matching call here.
			DravoDor.SetShowingWindow();
		}
		
	}
	
	/// <summary>
	/// Textures created at runtime are not freed along with their GameObject, so the downloaded
	/// textures are destroyed explicitly before bg itself.
	/// </summary>
	public void DestroyBG()
	{
		this.bg.guiTexture.enabled = false;
		this.btnClose.guiTexture.enabled = false;
		Destroy(this.bg.guiTexture.texture);
		if (this.bottomBar != null)
		{
			Destroy(this.bottomBar.guiTexture.texture);
		}
		Destroy(this.bg);
	}
	
	/// <summary>
	/// Awake runs as soon as the window is instantiated, so ratio is ready before the setters
	/// multiply offsets by it.
	/// </summary>
	void Awake()
	{
		// Lets the window survive scene loads until it is destroyed explicitly.
		DontDestroyOnLoad(transform.gameObject);
		this.myTransform = this.transform;
		
		this.ratio = DravoDor_Util.UpdateRatio(defaultHeight);
		
		// The skin must exist under a Resources folder as WindowSkin; otherwise the as-cast gives
		// null and the next line throws.
		this.windowSkin = Resources.Load ("WindowSkin") as GUISkin;
		this.windowSkin.textField.fontSize = (int)(defaultfontSize * ratio);
		
		// Each branch scales only the children its type shows in ShowWindow; bg and bottomBar are
		// scaled later by the loaders, once their images arrive.
		if(windowType == DravoDorWindowType.ScorePosted || this.windowType == DravoDorWindowType.ScorePostedRegister)
		{
			DravoDor_Util.AdaptGraphicPixel(this.btnAction.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnClose.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnEditEmail.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnEditName.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.dark.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.btnAction);
			DravoDor_Util.FixZOrder (this.btnClose);
			DravoDor_Util.FixZOrder (this.btnEditEmail);
			DravoDor_Util.FixZOrder (this.btnEditName);
			DravoDor_Util.FixZOrder (this.dark);
			
			
			DravoDor_Util.AdaptFont(this.labelTitle.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelBody.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelPlayerPosition.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelEmailtip.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelNametip.GetComponent<GUIText>(), defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.labelTitle);
			DravoDor_Util.FixZOrder (this.labelBody);
			DravoDor_Util.FixZOrder (this.labelPlayerPosition);
			DravoDor_Util.FixZOrder (this.labelEmailtip);
			DravoDor_Util.FixZOrder (this.labelNametip);
		}
		else if(this.windowType == DravoDorWindowType.Compete)
		{
			DravoDor_Util.AdaptGraphicPixel(this.btnAction.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnTerms.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnClose.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.dark.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.btnAction);
			DravoDor_Util.FixZOrder (this.btnTerms);
			DravoDor_Util.FixZOrder (this.btnClose);
			DravoDor_Util.FixZOrder (this.dark);
			
			DravoDor_Util.AdaptFont(this.labelTitle.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelTimeleft.GetComponent<GUIText>(), defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.labelTitle);
			DravoDor_Util.FixZOrder (this.labelTimeleft);
		}
		else if(this.windowType == DravoDorWindowType.Reward)
		{
			DravoDor_Util.AdaptGraphicPixel(this.btnAction.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnClose.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.dark.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.btnAction);
			DravoDor_Util.FixZOrder (this.btnClose);
			DravoDor_Util.FixZOrder (this.dark);
			
			DravoDor_Util.AdaptFont(this.labelBody.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelTerms.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelAction.GetComponent<GUIText>(), defaultHeight, this.ratio);
			DravoDor_Util.AdaptFont(this.labelEmailtip.GetComponent<GUIText>(), defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.labelBody);
			DravoDor_Util.FixZOrder (this.labelTerms);
			DravoDor_Util.FixZOrder (this.labelAction);
			DravoDor_Util.FixZOrder (this.labelEmailtip);
		}
		else if(this.windowType == DravoDorWindowType.SocialTournament)
		{
			DravoDor_Util.AdaptGraphicPixel(this.btnAction.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.btnClose.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			DravoDor_Util.AdaptGraphicPixel(this.dark.guiTexture, 0f, 0f, defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.btnAction);
			DravoDor_Util.FixZOrder (this.btnClose);
			DravoDor_Util.FixZOrder (this.dark);
			
			DravoDor_Util.AdaptFont(this.labelTitle.GetComponent<GUIText>(), defaultHeight, this.ratio);
			
			DravoDor_Util.FixZOrder (this.labelTitle);
		}
	}
	
	private void PressEditEmail ()
	{
		this.focusEmailTextfield = true;
	}
	
	private void PressEditName ()
	{
		this.focusNameTextfield = true;
	}
	
	/// <summary>
	/// Hiding first clears isWindowVisible so OnGUI stops drawing the fields; the textures are
	/// freed next, and the destroyer is messaged last.
	/// </summary>
	private void DestroyMe()
	{
		this.ShowWindow(false);
		this.restoreSkin = true;
		this.DestroyBG();
		// SendMessage needs a DestroyWindow method on a component of destroyer, otherwise Unity
		// logs an error.
		destroyer.SendMessage("DestroyWindow", this.gameObject);
	}
	
	/// <summary>
	/// Only a fresh left-button press counts, and only once the banner is in and no close is under
	/// way; buttons are tested in order, so where children overlap the first one listed wins.
	/// </summary>
	void Update () {
		if (Input.GetMouseButtonDown(0) && !isLocked && isBannerLoaded) {
			if(this.windowType == DravoDorWindowType.Compete)
			{
				if (this.btnClose.guiTexture.HitTest(Input.mousePosition)) {
					isLocked = true;
					DravoDor.ClosePlayTournament();
					DestroyMe();
				}
				else if (this.btnAction.guiTexture.HitTest(Input.mousePosition)) {
					// Any other value closes the window without starting the tournament.
					if (this.banneraction == 0) {
						isLocked = true;
						DravoDor.PlayTournament();
						DestroyMe();
					} else {
						isLocked = true;
						DestroyMe();
					}
				} 
				else if (this.btnTerms.guiTexture.HitTest(Input.mousePosition)) {
					// The window type is appended by its enum name, here Compete.
					Application.OpenURL("http://dravodor.example/terms/?s=game&t="+this.windowType);
				} 
				else if (this.btnDravoDor.guiTexture.HitTest(Input.mousePosition)) {
					Application.OpenURL("http://dravodor.example/?s=game");
				}
			}
			else if (this.windowType == DravoDorWindowType.SocialTournament)
			{
				if (this.btnClose.guiTexture.HitTest (Input.mousePosition)) {
					isLocked = true;
					DravoDor.CloseSocialTournament();
					DestroyMe ();
				} 
				else if (this.btnAction.guiTexture.HitTest (Input.mousePosition)) {
					
					isLocked = true;
					DravoDor.PostSocialTournament();
					DestroyMe();
				} else if (this.btnDravoDor.guiTexture.HitTest (Input.mousePosition)) {
					Application.OpenURL ("http://dravodor.example/?s=game");
				}
			}
			else if (this.windowType == DravoDorWindowType.ScorePostedRegister)
			{
				if (this.btnClose.guiTexture.HitTest (Input.mousePosition)) {
					isLocked = true;
					DravoDor.CloseScorePosted();
					DestroyMe ();
				}
				else if(this.btnEditEmail.guiTexture.HitTest (Input.mousePosition))
				{
					this.PressEditEmail();
				}
				else if(this.btnEditName.guiTexture.HitTest (Input.mousePosition))
				{
					this.PressEditName();
				}
				else if (this.btnAction.guiTexture.HitTest (Input.mousePosition)) {
					// An empty or invalid email leaves the window open and unlocked, so the player
					// can edit the field and try again.
					if(this.stringToEditEmail != string.Empty)
					{
						if(DravoDor.isValidEmail(this.stringToEditEmail))
						{
							// A name still equal to the localized placeholder is sent as empty
							// rather than as the placeholder text.
							if(this.stringToEditName == DravoDor.GetLocalizedNameString())
							{
								this.stringToEditName = string.Empty;
							}
							// The register variant saves the pair; the ScorePosted branch below
							// passes the same pair to PlayAgainEmailName instead.
							DravoDor.SaveEmailName(this.stringToEditEmail, this.stringToEditName);
							DestroyMe();
						}
						else
						{
							// Do nothing, remains in window showing help.
						}
					}
					else
					{
						// Do nothing, remains in window showing help.
					}
					
				} else if (this.btnDravoDor.guiTexture.HitTest (Input.mousePosition)) {
					Application.OpenURL ("http://dravodor.example/?s=game");
				}
			}
			else if (this.windowType == DravoDorWindowType.ScorePosted)
			{
				if (this.btnClose.guiTexture.HitTest (Input.mousePosition)) {
					isLocked = true;
					DravoDor.CloseScorePosted();
					DestroyMe ();
				}
				else if(this.btnEditEmail.guiTexture.HitTest (Input.mousePosition))
				{
					this.PressEditEmail();
				}
				else if(this.btnEditName.guiTexture.HitTest (Input.mousePosition))
				{
					this.PressEditName();
				}
				else if (this.btnAction.guiTexture.HitTest (Input.mousePosition)) {
					if(this.stringToEditEmail != string.Empty)
					{
						if(DravoDor.isValidEmail(this.stringToEditEmail))
						{
							if(this.stringToEditName == DravoDor.GetLocalizedNameString())
							{
								this.stringToEditName = string.Empty;	
							}
							DravoDor.PlayAgainEmailName(this.stringToEditEmail, this.stringToEditName);
							DestroyMe();
						}
						else
						{
							// Do nothing, remains in window showing help.
						}
					}
					else
					{
						// Do nothing, remains in window showing help.
					}
					
				} else if (this.btnDravoDor.guiTexture.HitTest (Input.mousePosition)) {
					Application.OpenURL ("http://dravodor.example/?s=game");
				}
			}
			else if (this.windowType == DravoDorWindowType.Reward )
			{
				if (this.btnClose.guiTexture.HitTest (Input.mousePosition)) {
					isLocked = true;
					DravoDor.CloseReward();
					DestroyMe ();
				}
				else if (this.btnAction.guiTexture.HitTest (Input.mousePosition)) {
					if(this.stringToEditEmail != string.Empty)
					{
						if(DravoDor.isValidEmail(this.stringToEditEmail))
						{
							if(this.stringToEditName == DravoDor.GetLocalizedNameString())
							{
								this.stringToEditName = string.Empty;
							}
							// Only the email is passed on to redeem the reward.
							DravoDor.RedeemReward(this.stringToEditEmail);
							DestroyMe();
						}
						else
						{
							// Do nothing, remains in window showing help.
						}
					}
					else
					{
						// Do nothing, remains in window showing help.
					}
					
				} else if (this.btnTerms.guiTexture.HitTest (Input.mousePosition)) {
					// The window type is appended by its enum name, here Reward.
					Application.OpenURL ("http://dravodor.example/rewardterms/?s=game&t=" + this.windowType);
				}
			}
		}
	}
}
