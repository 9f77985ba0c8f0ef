/*
 * Connects the game to the SIS purchase library. Static helpers start purchases and restores
 * through IAPManager, read ownership from DBManager and read prices from ShopManager. While an
 * instance is enabled, it forwards each purchase failure message to Messenger.ReportNotification.
 */
using UnityEngine;
using System.Collections;
using SIS;

public class InAppPurchaseController : MonoBehaviour
{
	/// <summary>
	/// Keeps OnEnable from subscribing before Start has run; after that, each re-enable subscribes
	/// again, balanced by the unsubscribe in OnDisable.
	/// </summary>
	bool 				_started;

	//Start
	IEnumerator Start()
	{
		StartOrEnable();
		yield return null;
	}
	
	//OnEnable
	void OnEnable()
	{
		if(_started)
			StartOrEnable();
	}
	
	//StartOrEnable
	void StartOrEnable()
	{
		_started					= true;
		
		SubscribeToIAPCallbacks();
	}
	
	//OnDisable
	void OnDisable()
	{
		UnsubscribeToIAPCallbacks();
	}
	
	
	
	void SubscribeToIAPCallbacks()
	{
		IAPManager.purchaseFailedEvent	+= IAPManager_purchaseFailedEvent;
	}
	
	void UnsubscribeToIAPCallbacks()
	{
		IAPManager.purchaseFailedEvent	-= IAPManager_purchaseFailedEvent;
	}
	
	void IAPManager_purchaseFailedEvent (string error)
	{
		Messenger.ReportNotification(error);
	}

	//PurchaseProduct
	public static void PurchaseProduct(string productID)
	{
		IAPManager.PurchaseProduct(productID);
	}
	
	//RestorePurchases
	public static void RestorePurchases()
	{
		IAPManager.RestoreTransactions();
	}
	
	/// <summary>
	/// Returns only 0 or 1, because DBManager reports ownership as yes or no.
	/// </summary>
	public static int GetPurchaseCount(string productID)
	{
		int result			= 0;
		
		if(DBManager.isPurchased(productID))
			result			= 1;
		
		return result;
	}
	
	public static bool HasBeenPurchased(string productID)
	{
		bool isPurchased = false;

		if(DBManager.isPurchased(productID))
			isPurchased = true;
		
		return isPurchased;	
	}

	/// <summary>
	/// Returns the text of the first price entry, or an empty string when the item is unknown or
	/// lists no prices.
	/// </summary>
	public static string GetLocalizedPriceString(string productID)
	{
		string retString = string.Empty;

		IAPItem iapItem = SIS.ShopManager.GetIAPItem(productID);

		if(iapItem != null)
		{
			if(iapItem.price.Length > 0)
			{
				return iapItem.price[0].text;
			}
		}

		return retString;
	}

	public static void OverConsumeNonConsumables()
	{
		IAPManager.PurchaseProduct(string.Empty);
	}
}
