using UnityEngine;

public class GuiMainMenu : MonoBehaviour, BxLib.BxAds.IBXListener
{

    [SerializeField]
    private GameObject GuiInGameOptionsType;
	private GameObject _guiInGameOptions;

	[SerializeField]
	private GameObject _btn_removeads;

	[SerializeField]
	private GameObject _btn_rate;
	
	// Use this for initialization
	void Start () 
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);
		if(GameObject.Find("LeaderBoard") == null)
		{
			Destroy(GameObject.Find("btn_leaderboard"));
		}

		Market.Ticket t = Market.Store.Instance.FindTicket("removeads");
		_btn_removeads.SetActive (!t.IsBought ());

		BxLib.BxAds.BxAds.GetInstance ().ShowGooglePlus ();
		if (Configuration.Instance.getLoginLeaderboardShowed () == false) 
		{
			Configuration.Instance.setLoginLeaderboardShowed();
			BxLib.BxAds.BxAds.GetInstance ().GPGLogin ();
		}

		BxLib.BxAds.BxAds.GetInstance().AddListener(this);
	}

	// Update is called once per frame
	void Update () 
	{		
		leerTouch();
	}

	private void buySuccess(Market.ITransaction transaction)
	{
		Debug.Log ("remove ads success");
		_btn_removeads.SetActive (false);
	}


	void OnPointerDown(Vector3 position)
	{
		
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name=="GUI Camera")
			{
				Ray ray = cam.ScreenPointToRay(position);
				RaycastHit hit;
				bool bhit = Physics.Raycast(ray, out hit, 10);
				if (bhit)
				{
					GameObject obj = hit.transform.gameObject;
					switch (obj.name)
					{
					case "btn_play":
						Application.LoadLevel("SceneCarSelection");
						break;
					case "btn_options":
						Application.LoadLevel("SceneOptions");
						break;
					case "btn_leaderboard":
                           GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoard();
						break;
					case "btn_achievements":
						BxLib.BxAds.BxAds.GetInstance ().GPShowAchievements ();
						break;
					case "btn_rate":
						BxLib.BxAds.BxAds.GetInstance ().OnRate (BxLib.BxAds.BxAds.GetInstance ().GetStringProperty ("market_url", "https://play.google.com/store/apps/details?id=com.example.racethetraffic"));
						break;
					case "btn_share":
						BxLib.BxAds.BxAds.GetInstance ().OnShare("Race The Traffic", "Hey! I'm playing Race the Traffic. Get your car and let's race! https://play.google.com/store/apps/details?id=com.example.racethetraffic");
						break;
					case "btn_removeads":
						Market.Store.Instance.buyRemoveAds(buySuccess);
						break;
					default:
						break;
					}
				}
			}
		}
	}
	
	void leerTouch()
	{
		
		#if UNITY_ANDROID
		if (Input.GetKeyDown(KeyCode.Escape))
		{			
			if(BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().isInBubbleMode)
				BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().ExitBubbleMode();
			else
				BxLib.BxAds.BxAds.GetInstance().OnExitGame();
		}
		
		foreach (Touch touch in Input.touches)
		{
			Vector3 v2Pos = Vector3.zero;
			v2Pos.x = touch.position.x;
			v2Pos.y = touch.position.y;
			
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerDown(v2Pos);
			}
		}
		#endif
		
	}
 
	void OnDestroy ()
	{
		BxLib.BxAds.BxAds.GetInstance ().HideGooglePlus ();
		BxLib.BxAds.BxAds.GetInstance().RemoveListener(this);
	}
	
	private void ExitApplication()
	{
		Application.Quit();
	}


	public void onAdLoadClosed ()
	{
		
	}
	
	public void onAdWinClosed ()
	{
		
	}
	
	public void onAdLoseClosed ()
	{
		
	}
	
	public void onAdExitClosed()
	{
		ExitApplication();
	}
	
	public void onAdRewardedClosed(bool result)
	{
		
	}
}
