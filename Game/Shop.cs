/*
 * Presents a purchase window for a villains pack and reacts to in-app purchase events. Awake
 * caches the tween component and subscribes handlers to static InAppPurchase events, and OnDisable
 * removes them. Button handlers act only while GameManager reports the shop as the modal window. A
 * purchase started through Unibiller completes later in onPurchased, which records ownership,
 * unlocks villains and hides the shop.
 */
using LTVisual;
using UnityEngine;

public class Shop : MonoBehaviour
{
	private void OnDisable()
	{
		// The events are static and outlive this component, so the handlers are detached here to
		// stop a disabled shop from receiving purchase callbacks.
		InAppPurchase.onBillerReady -= this.onBillerReady;
		InAppPurchase.onTransactionsRestored -= this.onTransactionsRestored;
		InAppPurchase.onPurchaseCancelled -= this.onCancelled;
		InAppPurchase.onPurchaseFailed -= this.onFailed;
		InAppPurchase.onPurchaseComplete -= this.onPurchased;
	}

	public void PressRestore()
	{
		// Presses are ignored unless the shop is the active modal window.
		if (!this.IsModal())
		{
			return;
		}
		Unibiller.restoreTransactions();
	}

	public void PressCancel()
	{
		if (!this.IsModal())
		{
			return;
		}
		FlurryAnalyticsAndroid.logEvent("CANCEL BUY characters", false);
		this.HideShop();
	}

	public void BuyVillainsPack()
	{
		// The result does not come back from this call; it arrives later through the onPurchased
		// handler.
		if (!this.IsModal() || !InAppPurchase.CanBuy())
		{
			return;
		}
		Unibiller.initiatePurchase("tinyfatherovillainspack", string.Empty);
	}

	private void Awake()
	{
		GameObject inappPurchaseObject = GameObject.Find("InAppPurchase");
		if (inappPurchaseObject != null)
		{
			this.inappPurchase = inappPurchaseObject.GetComponent<InAppPurchase>();
		}
		InAppPurchase.onBillerReady += this.onBillerReady;
		InAppPurchase.onTransactionsRestored += this.onTransactionsRestored;
		InAppPurchase.onPurchaseCancelled += this.onCancelled;
		InAppPurchase.onPurchaseFailed += this.onFailed;
		InAppPurchase.onPurchaseComplete += this.onPurchased;
		this.visualTween = GetComponent<LeanTweenVisual>();
	}

	public void ShowShop()
	{
		// Uses the LeanTweenVisual cached in Awake, so this must not run before Awake.
		this.visualTween.Play("ShowIn");
		FlurryAnalyticsAndroid.logEvent("SHOW BUY characters", false);
	}

	private bool IsModal()
	{
		return GameManager.instance.IsModal(CModalWindow.Shop);
	}

	private void HideShop()
	{
		GameManager.instance.HideShop();
	}

	private void onBillerReady(UnibillState state)
	{
	}

	private void onTransactionsRestored(bool success)
	{
	}

	private void onPurchased(PurchasableItem item)
	{
		// Only the villains pack id has an effect; any other id returns without side effects.
		switch (item.Id)
		{
			case "tinyfatherovillainspack":
			{
				// The flag is stored in PlayerPrefs so that ownership persists across sessions.
				PlayerPrefs.SetInt("bvillainspack", 1);
				GameManager.instance.UnlockVillains();
				FlurryAnalyticsAndroid.logEvent("BOUGHT VILLAINS!", false);
				GameManager.instance.HideShop();
				break;
			}
			default:
			{
				return;
			}
		}
	}

	private void onCancelled(PurchasableItem item)
	{
	}

	private void onFailed(PurchasableItem item)
	{
	}

	private InAppPurchase inappPurchase;

	private LeanTweenVisual visualTween;
}
