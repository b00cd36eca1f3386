/*
 * Shows a prize notification bar at the top or bottom of the screen. The caller sets the texts and
 * colours, then starts the background download and an optional logo download, and the bar appears
 * once the images it needs have arrived. Appearing moves the bar 0.3 viewport units outward, then
 * slides it back in at 0.5 units per second. After the timeout it slides out and skips the reward,
 * while a click on the background shows the reward instead. Both paths end in DestroyMe, which
 * hands the object to the destroyer's DestroyWindow.
 */
using UnityEngine;
using System.Collections;

public class VPrizes_NotificationBar : MonoBehaviour {
    private float defaultfontSize = 30f;
	private float defaultHeight = 640f;
	
	public DravoDorNotificationBarType notificationType;
	private bool isNotificationVisible = false;
	
	public GameObject bg;
	public GameObject logo;
	public GameObject labelTitle;
	public GameObject labelBody;
	
	private GameObject destroyer;
	
	private int notificationPos;
				
	private Transform myTransform;
	
	private float ratio;
	/// <summary>
	/// Seconds the bar stays before hiding itself. The countdown in Update only runs once the
	/// background has loaded.
	/// </summary>
	private float timeout = 8f; //timeout des messages
		
	private bool isHiding = false;
	private bool needToLoadLogo = false;
	private bool logoLoaded = false;
	private bool backgroundLoaded = false;

	/// <summary>
	/// Set by the first click or by the timeout, so only one of them acts and later clicks are
	/// ignored.
	/// </summary>
	private bool isLocked;
	
	/// <summary>
	/// Vertical speed in viewport units per second, with the sign giving direction, and the y at
	/// which Update stops the slide. A speed of 0 means the bar is idle.
	/// </summary>
	private float animateY;
	private float animateDestY;

	public void SetNotificationPos(int n) {
		notificationPos = n;
	}
	
	/// <summary>
	/// DestroyMe sends a DestroyWindow message to this object, so it must be set before a click or
	/// timeout can happen. VPrizes_GameObjectManager has a matching method.
	/// </summary>
	public void SetDestroyer(GameObject g) {
		destroyer = g;
	}
	
	/// <summary>
	/// col is six hex digits RRGGBB with no leading '#', parsed by HexToRGB. For example, "FF8000"
	/// gives roughly (1, 0.5, 0).
	/// </summary>
	public void SetBody(string s, string col) {
		GUIText label = labelBody.GetComponent<GUIText>();
		label.color = VPrizes_Util.HexToRGB(col);
		label.text = s;
	}
	
	public void SetTimeout(float t) {
        timeout = t;
    }
	
	public void SetBody(string s) {
		GUIText label = labelBody.GetComponent<GUIText>();
		label.text = s;
	}
	
	public void SetTitle(string s, string col) {
		GUIText label = labelTitle.GetComponent<GUIText>();
		label.color = VPrizes_Util.HexToRGB(col);
		label.text = s;
	}
	
	public void SetTitle(string s) {
		GUIText label = labelTitle.GetComponent<GUIText>();
		label.text = s;
	}
	
	public void LoadBackground(string customurl) {
		StartCoroutine( Load_Background(customurl ) );
    }
	
	/// <summary>
	/// An empty URL creates nothing, and the bar is then never shown from here. Otherwise a hidden
	/// GUITexture is parented to the bar, the image is downloaded into it, and its inset is scaled
	/// by ratio.
	/// </summary>
	private IEnumerator Load_Background (string customurl) {
		Debug.Log(customurl);
		if(customurl != string.Empty)
		{
		        bg = new GameObject("notifbg");
		        bg.AddComponent("GUITexture");
		        bg.transform.localScale = Vector3.zero;
		        if(notificationType == DravoDorNotificationBarType.Top)
		        {
		        	// Insets are in pixels around the anchor point. The 640-wide image is centred
		        	// (-320), and its top edge sits 15 px below the screen top (-132 + 117); the
		        	// bottom variant sits 13 px above the bottom edge.
		        	bg.transform.position = new Vector3(.5f,1f,14f + VPrizes.GetZindex());
		        	bg.transform.parent = transform;
			        bg.guiTexture.pixelInset = new Rect(-320,-132,640,117);		        
		        }
		        else
		        {
		        	bg.transform.position = new Vector3(.5f,0f,14f + VPrizes.GetZindex());
		        	bg.transform.parent = transform;
			        bg.guiTexture.pixelInset = new Rect(-320,13,640,117);
		        }
		        
		        bg.guiTexture.enabled = false;
				// LoadImageIntoTexture resizes this 1x1 placeholder to the downloaded image and
				// fills it.
				Texture2D tex2d = new Texture2D(1, 1, TextureFormat.RGB24, false);
				tex2d.Apply();
				bg.guiTexture.texture = tex2d;
			    WWW www = new WWW(customurl);
			    yield return www;
				www.LoadImageIntoTexture((Texture2D)bg.guiTexture.texture);
				bg.guiTexture.enabled = true;
				// The object stays inactive until ShowWindow(true), so a half-loaded bar is not
				// drawn.
				bg.SetActive(false);
				
				backgroundLoaded = true;
				VPrizes_Util.AdaptGraphicPixel(bg.guiTexture,0,0,defaultHeight,ratio);
				
				// needToLoadLogo becomes true only once Load_Logo has started. LoadLogo must
				// therefore be called before the background arrives for the bar to wait for the
				// logo; whichever download finishes last calls ShowWindow.
				if(needToLoadLogo) {
					if(logoLoaded) {
						ShowWindow(true);
					}
				}
				else
				{
					ShowWindow(true);
				}
		}
	}
	
	/// <summary>
	/// The downloaded textures are separate objects from their GameObjects, so each is destroyed on
	/// its own.
	/// </summary>
	public void DestroyBG() {
                bg.guiTexture.enabled = false;
                Destroy(bg.guiTexture.texture);
                Destroy(bg);
                if(logo != null)
                {
                	logo.guiTexture.enabled = false;
                	Destroy(logo.guiTexture.texture);
                	Destroy(logo);
                }
		
	}
	
	/// <summary>
	/// Showing also starts the slide-in through ShowNotification before the background and labels
	/// are activated.
	/// </summary>
	public void ShowWindow(bool vis) {
		if(vis == true)
		{
			ShowNotification();
		}
		bg.SetActive(vis);
		if(logo != null)
		{
			logo.SetActive(true);
		}
		labelTitle.SetActive(vis);
		labelBody.SetActive(vis);
		
		isNotificationVisible = vis;
	}
	
	/// <summary>
	/// Reached both from a click and from the end of the hide slide.
	/// </summary>
	private void DestroyMe() {
		ShowWindow(false);
		
		DestroyBG();	
		
		VPrizes.NotShowingWindow();
		
		destroyer.SendMessage("DestroyWindow", gameObject);
	}
	
	public void LoadLogo(string customurl) {
		StartCoroutine( Load_Logo(customurl ) );
    }
	
	private IEnumerator Load_Logo (string customurl) {
		Debug.Log(customurl);
		if(customurl != string.Empty)
		{
			needToLoadLogo = true;
			
		        logo = new GameObject("notiflogo");
	            logo.AddComponent("GUITexture");
	            logo.transform.localScale = Vector3.zero;
		        
		        if(notificationType == DravoDorNotificationBarType.Top)
		        {
		        	// The logo's z is one unit above the background's, and it sits 10 px inside
		        	// the background's left edge (-310 against -320).
		        	logo.transform.position = new Vector3(.5f,1f,15f + VPrizes.GetZindex());
		        	logo.transform.parent = transform;
			        logo.guiTexture.pixelInset = new Rect(-310,-109,160,76);
	            }
	            else
	            {
	            	logo.transform.position = new Vector3(.5f,0f,15f + VPrizes.GetZindex());
		        	logo.transform.parent = transform;
			        logo.guiTexture.pixelInset = new Rect(-310,32,160,76);
	            }
	            
	            logo.guiTexture.enabled = false;
				Texture2D tex2d = new Texture2D(1, 1, TextureFormat.RGB24, false);
				tex2d.Apply();
				logo.guiTexture.texture = tex2d;
			    WWW www = new WWW(customurl);
			    yield return www;
				www.LoadImageIntoTexture((Texture2D)logo.guiTexture.texture);
				logo.guiTexture.enabled = true;
				logo.SetActive(false);
				
				logoLoaded = true;
				
				VPrizes_Util.AdaptGraphicPixel(logo.guiTexture,0,0,defaultHeight,ratio);
				
				if(backgroundLoaded) {
					ShowWindow(true);
				}
		}
	}
	
	/// <summary>
	/// For the top bar, y jumps up 0.3 and then falls at 0.5 per second until it reaches 1; from a
	/// resting y of 1 this takes 0.6 seconds. The bottom bar mirrors this towards 0.
	/// </summary>
	void ShowNotification() {
		if(notificationType == DravoDorNotificationBarType.Top)
		{
			animateY = -0.5f;
			animateDestY = 1f;
			myTransform.position = new Vector3( myTransform.position.x, myTransform.position.y + 0.3f, myTransform.position.z );
			timeout += Time.deltaTime;
		}
		else
		{
			animateY = 0.5f;
			animateDestY = 0f;
			myTransform.position = new Vector3( myTransform.position.x, myTransform.position.y - 0.3f, myTransform.position.z );
			timeout += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Slides 0.3 units past the screen edge (to 1.3 or -0.3). isHiding makes Update call
	/// SkipReward when the bar arrives there.
	/// </summary>
	private void HideNotification()
	{
		if(notificationType == DravoDorNotificationBarType.Top)
		{
			animateY = 0.5f;
			animateDestY = 1.3f;
		}
		else
		{
			animateY = -0.5f;
			animateDestY = -0.3f;
		}
		isHiding = true;
	}
	
	private void SkipReward() {
		VPrizes.SkipCurrentReward();
		DestroyMe();
	}
		
	private void Awake() {
		DontDestroyOnLoad(gameObject);
		myTransform = transform;
		// Labels must already be assigned, because their font size, pixel offset and z are
		// adjusted here.
		ratio = VPrizes_Util.UpdateRatio(defaultHeight);	// put here your normal size of Bar (btw reduce the align)
		VPrizes_Util.AdaptFont(labelTitle.GetComponent<GUIText>(),defaultHeight,ratio);	// bar font size
		VPrizes_Util.AdaptFont(labelBody.GetComponent<GUIText>(),defaultHeight,ratio);	// bar font size
		VPrizes_Util.FixZOrder(labelTitle);												// adjust the z axis
		VPrizes_Util.FixZOrder(labelBody);												// adjust the z axis
	}
	
	private void Update() {
		if(Input.GetMouseButtonDown(0))
		{		  
			if( !isLocked )
			{
				if( backgroundLoaded ){
					// bg.active means the bar is currently shown, and HitTest checks against the
					// inset after scaling by ratio.
					if( bg.active && bg.guiTexture.HitTest(Input.mousePosition) )
					{
						isLocked = true;
						VPrizes.ShowCurrentReward();
						DestroyMe();
					}
				}
			}
		}
		
		if(backgroundLoaded)
		{
			// A positive timeout counts down. Once it drops below zero it is pinned to 0 and
			// hiding starts; an exact 0 afterwards does nothing, so HideNotification runs once.
			// For example, 0.01 with a 0.016-second frame becomes -0.006, and the next frame hides
			// the bar.
			if(timeout > 0)
			{
				timeout -= Time.deltaTime;
			}
			else if(timeout < 0)
			{
				timeout = 0f;
				isLocked = true;
				HideNotification();
			}
		}
		
		// Runs every frame; while animateY is 0 the position does not change.
		myTransform.position = new Vector3( myTransform.position.x, myTransform.position.y + animateY * Time.deltaTime, myTransform.position.z );
		
		
		if(animateY > 0f)
		{
			// On arrival the y is snapped to the destination, so any overshoot from a long frame
			// is removed and the slide stops.
			if(myTransform.position.y >= animateDestY)
			{
				animateY = 0f;
				myTransform.position = new Vector3( myTransform.position.x, animateDestY, myTransform.position.z );
				if(isHiding)
				{
					SkipReward();
				}
			}
		}
		else if(animateY < 0f)
		{
			if(myTransform.position.y <= animateDestY)
			{
				animateY = 0f;
				myTransform.position = new Vector3( myTransform.position.x, animateDestY, myTransform.position.z );
				if(isHiding)
				{
					SkipReward();
				}
			}
		}
	}
}
