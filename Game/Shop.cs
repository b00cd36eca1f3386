using System;
using LTVisual;
using UnityEngine;

public class Shop : MonoBehaviour
{
	private void OnDisable()
	{
		InAppPurchase.onBillerReady -= new Action<UnibillState>(this.onBillerReady);
		InAppPurchase.onTransactionsRestored -= new Action<bool>(this.onTransactionsRestored);
		InAppPurchase.onPurchaseCancelled -= new Action<PurchasableItem>(this.onCancelled);
		InAppPurchase.onPurchaseFailed -= new Action<PurchasableItem>(this.onFailed);
		InAppPurchase.onPurchaseComplete -= new Action<PurchasableItem>(this.onPurchased);
	}

	public void PressRestore()
	{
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
		if (!this.IsModal() || !InAppPurchase.CanBuy())
		{
			return;
		}
		Unibiller.initiatePurchase("tinyfatherovillainspack", string.Empty);
	}

	private void Awake()
	{
		GameObject gameObject = GameObject.Find("InAppPurchase");
		if (gameObject != null)
		{
			this.inappPurchase = gameObject.GetComponent<InAppPurchase>();
		}
		InAppPurchase.onBillerReady += new Action<UnibillState>(this.onBillerReady);
		InAppPurchase.onTransactionsRestored += new Action<bool>(this.onTransactionsRestored);
		InAppPurchase.onPurchaseCancelled += new Action<PurchasableItem>(this.onCancelled);
		InAppPurchase.onPurchaseFailed += new Action<PurchasableItem>(this.onFailed);
		InAppPurchase.onPurchaseComplete += new Action<PurchasableItem>(this.onPurchased);
		this.visualTween = base.GetComponent<LeanTweenVisual>();
	}

	public void ShowShop()
	{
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
		string id;
		switch (id = item.Id)
		{
			case "tinyfatherovillainspack":
			{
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
