// Stands in for the Unibill billing plug-in: a store that reads the inventory and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Unibiller {

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;

	private static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	private static bool nextPurchasePaid;

	public static void Initialise() {
		items.Clear();
		UnibillState state = ReadInventory() ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR;
		if (onBillerReady != null)
			onBillerReady(state);
	}

	/// <summary>
	/// No payment is taken, unlike a real store: a known item comes back cancelled unless
	/// AnswerNextPurchasePaid was called, and an unknown or null id fails at once.
	/// </summary>
	public static void initiatePurchase(string id, string payload) {
		PurchasableItem item;
		if (id == null || !items.TryGetValue(id, out item)) {
			if (onPurchaseFailed != null)
				onPurchaseFailed(new PurchasableItem(id));
			return;
		}

		if (nextPurchasePaid) {
			nextPurchasePaid = false;
			Console.WriteLine("billing " + id + " paid");
			if (onPurchaseComplete != null)
				onPurchaseComplete(item);
		} else {
			Console.WriteLine("billing " + id + " cancelled");
			if (onPurchaseCancelled != null)
				onPurchaseCancelled(item);
		}
	}

	public static void restoreTransactions() {
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	// Test hook, called only by tests: the store answers the next purchase of a known item as paid, once.
	public static void AnswerNextPurchasePaid() {
		nextPurchasePaid = true;
	}

	private static bool ReadInventory() {
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory == null)
			return false;
		try {
			using (JsonDocument doc = JsonDocument.Parse(inventory.text)) {
				JsonElement list;
				if (!doc.RootElement.TryGetProperty("items", out list) || list.ValueKind != JsonValueKind.Array)
					return false;
				foreach (JsonElement entry in list.EnumerateArray()) {
					JsonElement id;
					if (entry.ValueKind == JsonValueKind.Object && entry.TryGetProperty("id", out id)
							&& id.ValueKind == JsonValueKind.String)
						items[id.GetString()] = new PurchasableItem(id.GetString());
				}
			}
		} catch (JsonException) {
			return false;
		}
		return true;
	}
}
