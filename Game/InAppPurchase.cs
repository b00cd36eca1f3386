/*
 * Relays billing plugin callbacks to static events, so other scripts can subscribe without a
 * reference to this component. Start checks that the inventory resource exists, subscribes the
 * private handlers and initialises billing only when online. canBuy becomes true once the biller
 * reports ready and nothing here sets it back.
 */
using System;
using UnityEngine;

public class InAppPurchase : MonoBehaviour {
	private static bool canBuy;
	
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;
	
	public static bool CanBuy(){ return canBuy;}
	
	
	/// <summary>
	/// canBuy is set before the event fires, so subscribers that call CanBuy see true.
	/// </summary>
	private void BillerReady(UnibillState state){
		canBuy = true;
		if (onBillerReady != null)
			onBillerReady(state);
	}
	
	private void TransactionsRestored(bool success){
		if (onTransactionsRestored != null)
			onTransactionsRestored(success);
	}
	
	private void Purchased(PurchasableItem item){
		if (onPurchaseComplete != null)
			onPurchaseComplete(item);
	}
	
	private void PurchaseCancelled(PurchasableItem item){
		if (onPurchaseCancelled != null)
			onPurchaseCancelled(item);
	}
	
	private void PurchaseFailed(PurchasableItem item){
		if (onPurchaseFailed != null)
			onPurchaseFailed(item);
	}
	
	private static bool CheckInternetConnection(){
		return (Application.internetReachability != NetworkReachability.NotReachable && Network.player.ipAddress!="127.0.0.1");
	}
	
	
	public void Start () {
		// Without the inventory resource the object disables itself and no billing callbacks are
		// wired.
		if(Resources.Load("unibillInventory.json")==null){
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		Unibiller.onBillerReady += BillerReady;
		Unibiller.onTransactionsRestored += TransactionsRestored;
		Unibiller.onPurchaseCancelled += PurchaseCancelled;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.onPurchaseComplete += Purchased;
		
		// When offline, Initialise is not called, so BillerReady does not run and CanBuy stays
		// false.
		if(CheckInternetConnection()){
			Unibiller.Initialise();
		}
	}
}
