// Stand-in for the app-store billing service (PurchaseManager) and the analytics service
// (Analytics). Billing always answers unpaid: a purchase fails and nothing is granted. Analytics
// logs the events it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALRERA.Manager
{
	public class ProductInfo
	{
		public string id;
		public string title;
		public string price;
		public string currencyCode;
	}

	public class PurchaseManager
	{
		public static PurchaseManager Instance { get; private set; }
		public Dictionary<string, ProductInfo> ProductList = new Dictionary<string, ProductInfo>();
		Action<string> _onPurchased;
		/// <summary>Whether the store grants purchases; never set outside the tests.</summary>
		protected static bool IsPaid;

		public static void Init(Action<string> onPurchased)
		{
			Instance = new PurchaseManager { _onPurchased = onPurchased };
		}

		public static void BuyItem(string productId)
		{
			Debug.Log("PurchaseManager.BuyItem " + productId);
			if (IsPaid && Instance != null && Instance.ProductList.ContainsKey(productId)) Instance._onPurchased(productId);
			else Debug.Log("PurchaseManager: purchase failed (unpaid)");
		}
	}
}

namespace JALRERA.Utility
{
	public static class Analytics
	{
		public static readonly List<string> Events = new List<string>();

		public static void Retention(string name, string param, bool isFirstTime)
		{
			Events.Add(name + ":" + param);
			Debug.Log("Analytics.Retention " + name + " " + param);
		}

		public static void Purchase(string id, string productId, string title, double price, int quantity, string currencyCode, string category)
		{
			Events.Add("Purchase:" + productId);
			Debug.Log("Analytics.Purchase " + productId);
		}
	}
}
