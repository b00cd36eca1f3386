/*
 * Keeps a list of currency dictionaries, each holding a string id and balance, and edits the
 * balances in place. Balances are stored as text formatted with N2, so every update parses the
 * value, applies the change and rounds to two decimals.
 */
using UnityEngine; 
using System;
using System.Collections; 
using System.Collections.Generic; 

public class VPrizes_VirtualCurrency : MonoBehaviour {
	
	private static IList currencies;
	
	public static void SetCurrencies(IList list) {
		currencies = list;
	}
		
	public static IDictionary GetCurrencyByID(string id) {
		if (currencies != null)
		{
			for (int i = 0; i < currencies.Count; i++)
			{
				if ((string)(currencies[i] as IDictionary)["id"] == id)
				{
					return (currencies[i] as IDictionary);
				}
			}
		}
		return null;
	}
	
	
	public static double GetBalance(string currency) {
		IDictionary c = GetCurrencyByID(currency);
		if (c != null)
		{
			return double.Parse((string)c["balance"]);
		}
		return 0;
	}
	
	/// <summary>
	/// An unknown currency is appended as a new entry holding the credited amount, and the list is
	/// created if needed. For example, 10.00 credited with 2.5 becomes "12.50".
	/// </summary>
	public static void CreditBalance(string currency, double credits) {
		IDictionary c = GetCurrencyByID(currency);
		if (c != null)
		{
			c["balance"] = (double.Parse((string)c["balance"]) + credits).ToString("N2");
		}
		else
		{
			if (currencies == null)
			{
				currencies = new ArrayList();
			}
			c = new Dictionary<string, string>();
			c.Add("id",currency);
			c.Add("balance",credits.ToString("N2"));
			currencies.Add(c);
		}
	}
	
	public static void DebitBalance(string currency, double credits) {
		IDictionary c = GetCurrencyByID(currency);
		// The sign is dropped, so a negative amount still subtracts. Unknown currencies are
		// ignored, and no lower bound applies: 5.00 debited by 8 becomes -3.00.
		credits = Math.Abs(credits);
		if (c != null)
		{
			c["balance"] = (double.Parse((string)c["balance"]) - credits).ToString("N2");
		}
	}
	
}
