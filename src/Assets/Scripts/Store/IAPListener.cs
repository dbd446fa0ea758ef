using System;
using OnePF;

namespace Market
{
	// Passes the billing plugin's answers on to the pending transaction; each answer ends the purchase, so its listeners are dropped.
	public class IAPListener
	{
		static IAPListener s_instance;
		/// <summary>
		/// Created on first use; the constructor subscribes to the billing events once for the
		/// app's lifetime.
		/// </summary>
		public static IAPListener Instance { get { return s_instance ?? (s_instance = new IAPListener()); } }

		public event Action<Purchase> PurchaseSucceded;
		public event Action<string> PurchaseFailed;
		public event Action<string> BillingNotSupported;

		IAPListener()
		{
			// The delegate is copied before Clear, so the current listeners run exactly once.
			// Listeners added during the call wait for the next purchase.
			OpenIABEventManager.purchaseSucceededEvent += p => { Action<Purchase> a = PurchaseSucceded; Clear(); if(a != null) a(p); };
			OpenIABEventManager.purchaseFailedEvent += e => { Action<string> a = PurchaseFailed; Clear(); if(a != null) a(e); };
			OpenIABEventManager.billingNotSupportedEvent += e => { Action<string> a = BillingNotSupported; Clear(); if(a != null) a(e); };
		}

		void Clear()
		{
			PurchaseSucceded = null;
			PurchaseFailed = null;
			BillingNotSupported = null;
		}
	}
}
