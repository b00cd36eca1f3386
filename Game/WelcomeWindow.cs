/*
 * Shows a banner downloaded from a URL, with a close button, and scales GUITexture insets to the
 * screen. LoadBanner records the action and starts a coroutine that builds a hidden GUITexture,
 * downloads the image into it, then reveals the banner and close button. If the download fails, it
 * sends CloseAdWindow to callback. Update handles taps only after the banner has loaded and before
 * the lock is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class WelcomeWindow : MonoBehaviour
{
	/// <summary>
	/// Multiplies the inset's current position and size by a screen ratio and adds xpos/ypos, so
	/// calling it twice on the same texture compounds the scaling. In portrait at 640x1136 with
	/// realHeight 640, the ratio is 640/640/(1136/640) ≈ 0.563. In landscape at height 1080, it is
	/// 1080/640 = 1.6875.
	/// </summary>
	private void AdaptGraphicPixel(GUITexture graphic, float xpos, float ypos, float realHeight)
	{
		float ratio;
		if (Screen.width < Screen.height)
		{
			float widthBasedOnHeight;
			if (Screen.width == 768)
			{
				widthBasedOnHeight = realHeight;
			}
			else if (Screen.width == 1536)
			{
				widthBasedOnHeight = realHeight * 2f;
			}
			else
			{
				widthBasedOnHeight = Screen.width;
			}
			ratio = widthBasedOnHeight / realHeight / ((float)Screen.height / Screen.width);
		}
		else
		{
			ratio = Screen.height / realHeight;
		}
		// Screen widths 1024 and 2048 override any computed ratio with 1 and 2.
		if (Screen.width == 1024)
		{
			ratio = 1f;
		}
		else if (Screen.width == 2048)
		{
			ratio = 2f;
		}
		graphic.pixelInset = new Rect(xpos + graphic.pixelInset.x * ratio, ypos + graphic.pixelInset.y * ratio, graphic.pixelInset.width * ratio, graphic.pixelInset.height * ratio);
	}

	private void Awake()
	{
		this.AdaptGraphicPixel(this.btnClose.guiTexture, 0f, 0f, this.assetRealHeight);
	}

	public void LoadBanner(string customurl, int action)
	{
		this.banneraction = action;
		StartCoroutine(this.LoadBannerDyn(customurl, action));
	}

	private IEnumerator LoadBannerDyn(string customurl, int action)
	{
		if (customurl != string.Empty)
		{
			this.bg = new GameObject("appicon");
			this.bg.AddComponent("GUITexture");
			// With a zero scale, the GUITexture's on-screen size comes only from pixelInset.
			this.bg.transform.localScale = Vector3.zero;
			this.bg.transform.position = new Vector3(0.5f, 0.5f, 4f);
			this.bg.transform.parent = this.transform;
			// The negative offsets are half the 896x595 size, which centres the image on the
			// viewport position.
			this.bg.guiTexture.pixelInset = new Rect(-448f, -297.5f, 896f, 595f);
			this.bg.guiTexture.enabled = false;
			// This 1x1 placeholder is replaced and resized by LoadImageIntoTexture.
			Texture2D tex2d = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			tex2d.Apply();
			this.bg.guiTexture.texture = tex2d;
			WWW www = new WWW(customurl);
			yield return www;
			if (www.error != null)
			{
				this.callback.SendMessage("CloseAdWindow", false);
				yield break;
			}
			www.LoadImageIntoTexture(this.bg.guiTexture.texture as Texture2D);
			this.bg.guiTexture.enabled = true;
			this.btnClose.guiTexture.enabled = true;
			this.isBannerLoaded = true;
		}
		// When the URL is empty, a bg assigned elsewhere is still scaled.
		if (this.bg != null)
		{
			this.AdaptGraphicPixel(this.bg.guiTexture, 0f, 0f, 640f);
		}
		yield break;
	}

	public void DestroyBG()
	{
		this.bg.guiTexture.enabled = false;
		this.btnClose.guiTexture.enabled = false;
		UnityEngine.Object.Destroy(this.bg);
	}

	private void Update()
	{
		// Once isLocked is set, all further taps are ignored.
		if (Input.GetMouseButtonDown(0) && !this.isLocked && this.isBannerLoaded)
		{
			if (this.btnClose.guiTexture.enabled && this.btnClose.guiTexture.HitTest(Input.mousePosition))
			{
				this.callback.SendMessage("CloseAdWindow", false);
			}
			else if (this.banneraction == 0)
			{
				this.isLocked = true;
				Application.OpenURL(this.actionurl);
				this.callback.SendMessage("PressAdWindow", false);
			}
			else
			{
				this.isLocked = true;
				this.callback.SendMessage("PressAdWindow", false);
			}
		}
	}

	private bool isLocked;

	public GameObject bg;

	public GameObject btnClose;

	public GameObject centerObject;

	private bool isBannerLoaded;

	public GameObject callback;

	public string actionurl;

	private bool cantclick;

	private int banneraction;

	public float assetRealHeight = 640f;
}
