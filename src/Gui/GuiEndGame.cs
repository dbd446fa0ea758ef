/*
 * Runs the end-of-game screen: on start it saves the player's game info, registers for ad
 * callbacks and fires a win ad (race mode, player won) or a delayed lose ad. The button panel
 * stays hidden until an ad-closed callback calls ActivarBotones. Taps raycast from the "GUI
 * Camera" and dispatch on the hit object's name. The optional rewarded ad grants the earned coins
 * a second time and shows a popup that must be dismissed before the buttons return.
 */
using UnityEngine;

public class GuiEndGame : MonoBehaviour, BxLib.BxAds.IBXListener
{

	[SerializeField]
	private LayerMask Layer;
	[SerializeField]
	private GameObject _btn_removeads;

	[SerializeField]
	private GameObject _btn_adsReward;

	[SerializeField]
	private GameObject _Popup_Reward;
	[SerializeField]
	private TextMesh Text_Popup_Reward;
	/// <summary>
	/// Coins granted when a rewarded ad completes; reset from the game just before each rewarded ad
	/// is shown.
	/// </summary>
	private int _CoinsRewards;

	[SerializeField]
	private GameObject _Botonera;
	[SerializeField]
	private GameObject _Labels;
	[SerializeField]
	private GameObject _LabelGameOver;
	private Camera _guiCamera;
	private Game _game;
	/// <summary>
	/// Parent of the last released button; OnPointer clears it when a moving finger leaves that
	/// object.
	/// </summary>
	private GameObject _ObjectPressed;
	private float _TimerInvoke;

	[SerializeField]
	private GameObject _button_Menu;
	[SerializeField]
	private GameObject _button_RemoveAds;
	[SerializeField]
	private GameObject _button_Rewards;
	[SerializeField]
	private GameObject _button_Restart;

	[SerializeField]
	private GameObject _gameOverBox;
	[SerializeField]
	private GameObject _gameOverBoxNativeAd;
	[SerializeField]
	private GameObject _titles;
	[SerializeField]
	private GameObject _values;
	[SerializeField]
	private GameObject _money;

	private bool touched;
	private bool menu;
	private bool restart;
	private bool nativeAdAvailable;

	private bool removeAdsBought;
	private bool doubleAvailable;



	
	// Use this for initialization
	void Start ()
	{
		_Popup_Reward.SetActive(false);
		nativeAdAvailable = false;
		doubleAvailable = false;
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);
		touched = false;
		menu = false;
		restart = false;
		removeAdsBought = false;

		// With no "removeads" ticket, removeAdsBought stays false and the button keeps its scene
		// state.
		Market.Ticket t = Market.Store.Instance.FindTicket("removeads");
		if (t != null) {
			removeAdsBought = t.IsBought ();
			_btn_removeads.SetActive (!removeAdsBought);
		}

		_game = GameObject.Find("Game").GetComponent<Game>();
		// Hidden until an ad-closed callback or popup dismissal calls ActivarBotones.
		_Botonera.SetActive(false);
		_game.SavePlayerGameInfo ();

		BxLib.BxAds.BxAds.GetInstance ().AddListener (this);

		// Only a won race triggers OnWin; every other outcome calls OnLose half a second later
		// through ConDelayOnLose.
		if (_game.GameMode == eGameMode.Race) 
		{
			if(_game.getPlayerWinRace())
				BxLib.BxAds.BxAds.GetInstance ().OnWin ();
			else
				Invoke ("ConDelayOnLose", 0.5f);
		}
		else
			Invoke ("ConDelayOnLose", 0.5f);
		

		// If several cameras share the name, the last one found wins; with none, _guiCamera stays
		// null and the positioning below throws.
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name=="GUI Camera")
			{
				_guiCamera = cam;
			}
		}

		// Sits 2 units further along z than the GUI camera, in line with it on x and y.
		transform.position = new Vector3(_guiCamera.transform.position.x, _guiCamera.transform.position.y, _guiCamera.transform.position.z + 2f);

		// Without a rewarded ad, the labels drop to world y = 0 to take the reward button's space.
		if(BxLib.BxAds.BxAds.GetInstance().IsRewardedAdAvailableToShow())
		{
			doubleAvailable = true;
			_btn_adsReward.SetActive (true);
		}
		else
		{
			_Labels.transform.position = new Vector3(_Labels.transform.position.x, 0f, _Labels.transform.position.z);
			_btn_adsReward.SetActive (false);
		}

		
		_CoinsRewards = _game.getEarnedCoins();
		
	}



	void ConDelayOnLose()
	{
		BxLib.BxAds.BxAds.GetInstance ().OnLose (true);
	}



	void Update()
	{
		leerTouch();
	}

	void OnDestroy ()
	{
		BxLib.BxAds.BxAds.GetInstance ().RemoveListener (this);
	}

	/// <summary>
	/// The custom ad needs both the native ad flag and ads not removed; the remove-ads buttons are
	/// resynced to the purchase state each time.
	/// </summary>
	void ActivarBotones()
	{
		_Botonera.SetActive (true);

		if (nativeAdAvailable && !removeAdsBought) {
			BxLib.BxAds.BxAds.GetInstance ().ShowCustomAd ();
			
		}

		_btn_removeads.SetActive (!removeAdsBought);
		_button_RemoveAds.SetActive (!removeAdsBought);
		
	}



	/// <summary>
	/// Hides the button, calls llamarEndSinDelay on the GUI Camera's GUIController, then destroys
	/// this screen.
	/// </summary>
	void buySuccess(Market.ITransaction transaction)
	{
		Debug.Log ("remove ads success");
		_btn_removeads.SetActive (false);
		GameObject.Find ("GUI Camera").GetComponent<GUIController> ().llamarEndSinDelay ();
		Destroy (gameObject);
	}

	
	void BtnRestart(bool b)
	{		
		_game.init();
	}
	
	/// <summary>
	/// Acts on release: layer-masked raycast, at most 10 units, and it assumes every hit collider
	/// has a parent.
	/// </summary>
	void OnPointerUp(Vector3 position)
	{
		touched = false;
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name=="GUI Camera")
			{
				Ray ray = cam.ScreenPointToRay(position);
				RaycastHit hit;
				bool bhit = Physics.Raycast(ray, out hit, 10, Layer);
				if (bhit)
				{
					GameObject obj = hit.transform.gameObject;
					_ObjectPressed = obj.transform.parent.gameObject;

					// While the reward popup is open, only the popup itself responds, restoring
					// the game-over box, labels and buttons.
					if (_Popup_Reward.activeInHierarchy == true)
					{
						if (obj.name == "popup-reward")
						{
							if (nativeAdAvailable)
							{
								_gameOverBoxNativeAd.SetActive (true);
							}
							else
							{
								_gameOverBox.SetActive (true);
							}
							_Labels.SetActive (true);
							ActivarBotones();
							_Popup_Reward.SetActive (false);
						}
					}
					else
					{
						// Each action runs through Invoke after _TimerInvoke seconds, not
						// immediately.
						switch (obj.name)
						{
						
						case "btn_restart":
							Invoke("goRestart", _TimerInvoke);
							break;
						case "btn_mainmenu":
							Invoke("goMenu", _TimerInvoke);
							break;
						case "btn_removeads":
							Invoke("goRemoveAds", _TimerInvoke);
							break;
						case "btn_AdsReward":
							Invoke("goAdsReward", _TimerInvoke);
							break;
						default:
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike OnPointerUp, this raycast uses no layer mask.
	/// </summary>
	void OnPointer(Vector3 position)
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
					if (_ObjectPressed != null && obj.transform.parent.name != _ObjectPressed.name)
					{
						_ObjectPressed = null;
					}
				}
				else if (_ObjectPressed!=null)
				{
					_ObjectPressed = null;
				}
			}
		}
	}
	
	private void goRestart()
	{
		
		_game.init();
	}
	
	
	private void goMenu()
	{
		_game.setMusic(false);			
		Application.LoadLevel("SceneCarSelection");
	}


	private void goRemoveAds()
	{
		Market.Store.Instance.buyRemoveAds(buySuccess);
	}

	private void goAdsReward()
	{
		CoinsRewards ();
	}

	
	
	/// <summary>
	/// The button is hidden first so it can't be tapped again while the ad plays.
	/// </summary>
	private void CoinsRewards()
	{
		_CoinsRewards = _game.getEarnedCoins();


		_btn_adsReward.SetActive (false);
		
		BxLib.BxAds.BxAds.GetInstance().ShowRewardedAd ();

		
	}
	
	
	void leerTouch()
	{
		// Escape mirrors a popup tap while the popup is open; otherwise it stops the music and
		// returns to car selection.
		if (Input.GetKeyDown(KeyCode.Escape))
		{			
			
			if (_Popup_Reward.activeSelf == true)
			{
				
				if (nativeAdAvailable) {
					_gameOverBoxNativeAd.SetActive (true);
				} else {
					_gameOverBox.SetActive (true);
				}
				_Labels.SetActive (true);
				ActivarBotones();
				_Popup_Reward.SetActive (false);
				
				
			}
			else
			{
				_game.setMusic (false);									
				Application.LoadLevel ("SceneCarSelection");
				
			}
		}
		
		// Began and Stationary phases are ignored, so buttons fire only on Ended.
		foreach (Touch touch in Input.touches)
		{
			Vector3 v2Pos = Vector3.zero;
			v2Pos.x = touch.position.x;
			v2Pos.y = touch.position.y;
			
			if (touch.phase == TouchPhase.Ended)
			{
				OnPointerUp(v2Pos);
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				OnPointer(v2Pos);
			}
		}


	}



	public void onAdLoadClosed ()
	{
	}
	
	public void onAdWinClosed ()
	{
		ActivarBotones ();
	}
	
	/// <summary>
	/// After showing the buttons, a pending restart takes priority over a pending menu return.
	/// </summary>
	public void onAdLoseClosed ()
	{
		ActivarBotones ();

		if (restart) 
		{
			Invoke ("goRestart", _TimerInvoke);
		} 
		else if (menu) 
		{
			Invoke ("goMenu", _TimerInvoke);
		}
	}
	
	public void onAdExitClosed()
	{
	}
	
	/// <summary>
	/// Example: 120 earned coins gives 120 more, the popup shows "120" and the labels double their
	/// display. A failed or skipped ad only brings back the reward button so the player can try
	/// again.
	/// </summary>
	public void onAdRewardedClosed(bool result)
	{
		if (result) 
		{
			Market.Store.Instance.Give (Market.Store.Instance.FindCoin (), _CoinsRewards);

			Text_Popup_Reward.text = _CoinsRewards.ToString();
			_Popup_Reward.SetActive (true);
			_Labels.GetComponentInChildren<LabelsGuiEndGame>().doubleCoins();
			_Labels.SetActive (false);
			_Botonera.SetActive (false);
			_gameOverBoxNativeAd.SetActive (false);
			_gameOverBox.SetActive (false);
		} 
		else 
		{
			_btn_adsReward.SetActive (true);
		}
	}

		
}
