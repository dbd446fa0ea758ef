// Stand-in for BxLib's cross-promotion manager: hands out in turn the promotions the Player gives it.
using UnityEngine;

namespace BxLib.BxAds.CrossPromotion
{
	public class CrossPromotionAd
	{
		public string imageUrl, url;
		public Sprite sprite;
	}

	public class CrossPromotionManager
	{
		static CrossPromotionManager s_instance;
		public static CrossPromotionManager GetInstance() { return s_instance ?? (s_instance = new CrossPromotionManager()); }

		public delegate void GetNextAdDelegate(CrossPromotionAd ad);

		CrossPromotionAd[] m_ads = new CrossPromotionAd[0];
		int m_next;
		public bool isInBubbleMode;
		public bool IsInitialized { get { return m_ads.Length > 0; } }
		public int AdsDownloaded { get { return m_ads.Length; } }

		public void SetAds(params CrossPromotionAd[] ads) { m_ads = ads; m_next = 0; isInBubbleMode = false; }
		public void RestartAdSequence() { m_next = 0; }
		public void GetNextAd(GetNextAdDelegate ready)
		{
			if (m_ads.Length == 0) return;
			CrossPromotionAd ad = m_ads[m_next];
			m_next = (m_next + 1) % m_ads.Length;
			ready(ad);
		}

		public void ExitBubbleMode()
		{
			Host.Print("CrossPromotionManager.ExitBubbleMode()");
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (b.GetType().Name == "CrossPromotionController") {
					b.SendMessage("OnBackgroundTouch");
					b.SendMessage("OnBackgroundRelease");
				}
			isInBubbleMode = false;
		}
	}
}
