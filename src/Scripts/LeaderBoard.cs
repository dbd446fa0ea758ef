/*
 * Persistent object that sends session statistics to named leaderboards through BxAds and opens
 * the leaderboard screen. Each report rounds its float to the nearest integer first, so a distance
 * of 152.6 is sent as 153.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour
{
	
	
	void Awake()
	{
		
		DontDestroyOnLoad(this.gameObject);
		Initialize();
	}
	
	void Initialize(){
	}


	public void reportScore(float pScore){
		BxLib.BxAds.BxAds.GetInstance ().GPGReportScore (Mathf.RoundToInt(pScore), "YOUR_LEADERBOARD_ID_SCORE");
	}
	
	public void reportMaxHighSpeedTime(float pScore){
		BxLib.BxAds.BxAds.GetInstance ().GPGReportScore (Mathf.RoundToInt(pScore), "YOUR_LEADERBOARD_ID_MAX_HIGH_SPEED_TIME");
	}
	
	public void reportDistance(float pScore){
		BxLib.BxAds.BxAds.GetInstance ().GPGReportScore (Mathf.RoundToInt(pScore), "YOUR_LEADERBOARD_ID_DISTANCE");
	}
	
	public void reportOppositeDistance(float pScore){
		BxLib.BxAds.BxAds.GetInstance ().GPGReportScore (Mathf.RoundToInt(pScore), "YOUR_LEADERBOARD_ID_OPPOSITE_DISTANCE");
	}
	

	//show LeaderBoard
	public void showLeaderBoard(){
			BxLib.BxAds.BxAds.GetInstance ().GPGShowLeaderboards ();
	}
}
