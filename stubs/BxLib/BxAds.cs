// Stand-in for the publisher's BxLib SDK (ads, rating, sharing, notifications, Google Play Games): prints each call, ads close at once.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BxLib.BxAds
{
	public interface IBXListener
	{
		void onAdLoadClosed();
		void onAdWinClosed();
		void onAdLoseClosed();
		void onAdExitClosed();
		void onAdRewardedClosed(bool result);
	}

	public class BxAds
	{
		static BxAds s_instance;
		public static BxAds GetInstance() { return s_instance ?? (s_instance = new BxAds()); }
		public static void Reset() { s_instance = new BxAds(); }

		public bool RewardedAvailable = true, RewardedWatched = true;
		public List<string> Reported = new List<string>(), Unlocked = new List<string>();
		List<IBXListener> m_listeners = new List<IBXListener>();

		static void P(string method, params object[] args)
		{
			Host.Print("BxAds." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a is bool ? a.ToString().ToLower() : "" + a)) + ")");
		}
		void Each(Action<IBXListener> call) { foreach (IBXListener l in m_listeners.ToArray()) call(l); }

		public void AddListener(IBXListener l) { if (!m_listeners.Contains(l)) m_listeners.Add(l); }
		public void RemoveListener(IBXListener l) { m_listeners.Remove(l); }

		public void OnLoaded() { P("OnLoaded"); Each(l => l.onAdLoadClosed()); }
		public void OnWin() { P("OnWin"); Each(l => l.onAdWinClosed()); }
		public void OnLose(bool show) { P("OnLose", show); Each(l => l.onAdLoseClosed()); }
		public void OnExitGame() { P("OnExitGame"); Each(l => l.onAdExitClosed()); }
		public void ExitGame() { P("ExitGame"); }
		public void ShowCustomAd() { P("ShowCustomAd"); }
		public void ShowGooglePlus() { P("ShowGooglePlus"); }
		public void HideGooglePlus() { P("HideGooglePlus"); }

		public bool IsRewardedAdAvailableToShow() { return RewardedAvailable; }
		public void ShowRewardedAd() { P("ShowRewardedAd"); bool w = RewardedWatched; Each(l => l.onAdRewardedClosed(w)); }
		public void SetAdReward(int reward) { P("SetAdReward", reward); }

		public bool IsRateAvailable() { return PlayerPrefs.GetInt("BxAds.rated", 0) == 0; }
		public void HasRated() { P("HasRated"); PlayerPrefs.SetInt("BxAds.rated", 1); }
		public void OnRate(string url) { P("OnRate", url); }
		public void OnShare(string title, string text) { P("OnShare", title, text); }

		public void GPGLogin() { P("GPGLogin"); }
		public void GPGReportScore(int score, string leaderboard) { P("GPGReportScore", score, leaderboard); Reported.Add("score " + leaderboard + " " + score); }
		public void GPGShowLeaderboards() { P("GPGShowLeaderboards"); }
		public void GPUnlockAchievement(string id) { P("GPUnlockAchievement", id); Unlocked.Add(id); }
		public void GPShowAchievements() { P("GPShowAchievements"); }

		public string GetStringProperty(string key, string def)
		{
			if (File.Exists("bxads.properties"))
				foreach (string line in File.ReadAllLines("bxads.properties"))
				{
					int i = line.IndexOf('=');
					if (i > 0 && line.Substring(0, i).Trim() == key) return line.Substring(i + 1).Trim();
				}
			return def;
		}
		public int GetIntProperty(string key, int def) { int v; return int.TryParse(GetStringProperty(key, ""), out v) ? v : def; }
		public string GetLanguageValue(string key) { return key; }

		public void ClearGameNotifications() { P("ClearGameNotifications"); }
		public void SetGameNotificationActive(bool active) { P("SetGameNotificationActive", active); }
		public void SetGameNotification(string title, string text, int seconds, int id) { P("SetGameNotification", title, text, seconds, id); }

		public bool isConsentAccepted() { return PlayerPrefs.GetInt("BxAds.consent", 1) == 1; }
		public void saveConsentAccepted(bool accepted) { P("saveConsentAccepted", accepted); PlayerPrefs.SetInt("BxAds.consent", accepted ? 1 : 0); }

		public void Prompt(string title, string message, Action<bool> answer) { P("Prompt", title, message); answer(true); }
	}
}
