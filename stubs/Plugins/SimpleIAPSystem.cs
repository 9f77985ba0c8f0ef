// Stand-in for Simple IAP System (SIS): the billing answers unpaid; products come from a JSON catalogue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SIS
{
	public class IAPObject
	{
		public string id;
		public ProductType type;
		public string price;
	}

	/// <summary>
	/// Products are read from StreamingAssets/IAP/Products.json ([{"id": "...", "type": "Consumable", "price": "$0.99"}, ...]);
	/// without that file there are none. Every purchase fails and a restore finds nothing.
	/// </summary>
	public class IAPManager : MonoBehaviour
	{
		public static bool isDebug;
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;

		static List<IAPObject> _products;

		public static IAPObject GetIAPObject(string id)
		{
			if (_products == null)
				_products = LoadProducts();
			return _products.Find(p => p.id == id);
		}

		static List<IAPObject> LoadProducts()
		{
			List<IAPObject> list = new List<IAPObject>();
			string file = Path.Combine(Application.streamingAssetsPath, "IAP", "Products.json");
			if (!File.Exists(file))
				return list;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				foreach (JsonElement e in doc.RootElement.EnumerateArray())
				{
					list.Add(new IAPObject
					{
						id = e.GetProperty("id").GetString(),
						type = (ProductType)Enum.Parse(typeof(ProductType), e.GetProperty("type").GetString()),
						price = e.GetProperty("price").GetString()
					});
				}
			}
			return list;
		}

		public static void PurchaseProduct(string productId)
		{
			string message = GetIAPObject(productId) == null
				? "Product '" + productId + "' is not available."
				: "Purchase of '" + productId + "' failed: billing is not available.";
			if (isDebug)
				Debug.Log(message);
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(message);
		}

		public static void RestoreTransactions()
		{
			if (isDebug)
				Debug.Log("RestoreTransactions: nothing to restore.");
		}
	}

	public class ShopManager : MonoBehaviour
	{
		public static event Action<string> itemSelectedEvent;
		public static event Action<string> itemDeselectedEvent;

		/// <summary>Fills each item's price texts from the catalogue, as the billing's product fetch does.</summary>
		void Awake()
		{
			foreach (IAPItem item in GetComponentsInChildren<IAPItem>(true))
				foreach (Text text in item.price)
					text.text = IAPManager.GetIAPObject(item.productId).price;
		}

		public static ShopManager GetInstance()
		{
			return FindObjectOfType(typeof(ShopManager)) as ShopManager;
		}

		/// <summary>The shop's IAPItem (a child of the ShopManager, active or not) with that productId.</summary>
		public static IAPItem GetIAPItem(string id)
		{
			ShopManager shop = GetInstance();
			if (shop == null)
				return null;
			foreach (IAPItem item in shop.GetComponentsInChildren<IAPItem>(true))
				if (item.productId == id)
					return item;
			return null;
		}
	}

	public class IAPItem : MonoBehaviour
	{
		public string productId = "";
		public Text[] price = new Text[0];

		public bool isPurchased { get; private set; }

		public void Purchased(bool state)
		{
			isPurchased = state;
		}

		/// <summary>The item's buy button.</summary>
		public void Purchase()
		{
			IAPManager.PurchaseProduct(productId);
		}
	}

	/// <summary>Purchases recorded in PlayerPrefs (so each data folder has its own).</summary>
	public class DBManager : MonoBehaviour
	{
		const string PurchasedKey = "SIS_purchased";

		public static void ClearAll()
		{
			PlayerPrefs.SetString(PurchasedKey, "");
		}

		public static bool isPurchased(string id)
		{
			return !string.IsNullOrEmpty(id) && Array.IndexOf(PlayerPrefs.GetString(PurchasedKey).Split('\n'), id) >= 0;
		}
	}
}
