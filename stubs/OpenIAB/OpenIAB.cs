// Stand-in for the OpenIAB in-app billing plugin: purchases are refused as unpaid unless a test approves them.
using System;
using UnityEngine;

namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; set; }
	}

	public static class OpenIAB
	{
		public static bool TestApproves;

		public static void purchaseProduct(string sku, string payload = "")
		{
			Host.Print("OpenIAB.purchaseProduct(" + sku + ")");
			// Answers at once here, failing with "unpaid" unless TestApproves is set; the real
			// plugin raises these events after the store's purchase flow.
			OpenIABEventManager.Answer(sku);
		}

		public static void restoreTransactions()
		{
			Host.Print("OpenIAB.restoreTransactions()");
			OpenIABEventManager.Restored();
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action restoreSucceededEvent;

		internal static void Answer(string sku)
		{
			if (OpenIAB.TestApproves) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(new Purchase { Sku = sku }); }
			else if (purchaseFailedEvent != null) purchaseFailedEvent("unpaid");
		}

		internal static void Restored() { if (restoreSucceededEvent != null) restoreSucceededEvent(); }
	}
}
