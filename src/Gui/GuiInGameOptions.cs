using UnityEngine;

public class GuiInGameOptions : MonoBehaviour, BxLib.BxAds.IBXListener
{
    [SerializeField]
    private LayerMask Layer;
    [SerializeField]
    private GameObject _btn_back;
    [SerializeField]    
    private GameObject _btn_mainmenu;
    [SerializeField]
    private GameObject _btn_resume;
    [SerializeField]    
    private GameObject _btn_restart;
    [SerializeField]
    private GameObject _btn_input1;
    [SerializeField]
    private GameObject _btn_input2;
    [SerializeField]
	private GameObject _btn_input3;
    [SerializeField]
    private GameObject _btn_sound;
    [SerializeField]
    private GameObject _btn_music;

	[SerializeField]
	private GameObject _btn_gdpr;
	[SerializeField]
	private GameObject _panel_gdpr;

	[SerializeField]
	private GameObject _btn_privacy_policy;

	private bool _panel_gdpr_active;

    private bool _inGame;
    private bool _restartPressed;

	void Awake () 
	{

	}

	// Use this for initialization
	void Start () 
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);
        _btn_music.GetComponent<BtnController>().changeSprite(Configuration.Instance.getMusic());
        _btn_sound.GetComponent<BtnController>().changeSprite(Configuration.Instance.getSound());
        BxLib.BxAds.BxAds.GetInstance().AddListener(this);

        GameObject game = GameObject.Find("Game");
        if (game == null)
        {
            _inGame = false;
        }
        else
        {
            _inGame = true;
        }
        setMainMenuOptions(!_inGame);

        loadBtn_modes();

		if (_inGame == true || BxLib.BxAds.BxAds.GetInstance().isConsentAccepted () == false) 
		{	
			_btn_gdpr.SetActive (false);
			_btn_privacy_policy.transform.localPosition = new Vector3(0, _btn_privacy_policy.transform.localPosition.y, _btn_privacy_policy.transform.localPosition.z);
		}

		HideGDPR ();
    }

	void OnDestroy ()
	{
		BxLib.BxAds.BxAds.GetInstance().RemoveListener(this);
	}
    
	// Update is called once per frame
	void Update () 
	{
		leerTouch();
	}


    void setInputMode(eInputMode turn, eInputMode acceleration)
    {
        Configuration.Instance.setTurnMode(turn);
        Configuration.Instance.setAccelerationMode(acceleration);
        loadBtn_modes();
    }

    void loadBtn_modes()
    {
        sInputMode mode = Configuration.Instance.getInputMode();
        BtnController btn1 = _btn_input1.GetComponent<BtnController>();
        BtnController btn2 = _btn_input2.GetComponent<BtnController>();
        BtnController btn3 = _btn_input3.GetComponent<BtnController>();
        
        btn1.changeSprite(false);
        btn2.changeSprite(false);
        btn3.changeSprite(false);
        
        if (mode.turnMode == eInputMode.turnAccelerometer && mode.accelerateMode == eInputMode.accelerateTouchArea)
        {
            btn1.changeSprite(true);
        }
        if (mode.turnMode == eInputMode.turnTouchButton && mode.accelerateMode == eInputMode.accelerateTouchButton)
        {
            btn2.changeSprite(true);
        }
        if (mode.turnMode == eInputMode.turnTouchArea && mode.accelerateMode == eInputMode.accelerateAutomatic)
        {
            btn3.changeSprite(true);
        }

    }




    public void setMainMenuOptions (bool pValue)
	{
		_btn_back.gameObject.SetActive (pValue);
		_btn_mainmenu.gameObject.SetActive (!pValue);
		_btn_resume.gameObject.SetActive (!pValue);
		_btn_restart.gameObject.SetActive (!pValue);
	}

    void changeSound()
    {
        Configuration.Instance.changeSound();
        bool state = Configuration.Instance.getSound();
        _btn_sound.GetComponent<BtnController>().changeSprite(state);

        if (state)
        {
            AudioListener.volume = 1;   
        }
        else
        {
            AudioListener.volume = 0;
        }

    }
    void changeMusic()
    {
        Configuration.Instance.changeMusic();
        bool state = Configuration.Instance.getMusic();
        _btn_music.GetComponent<BtnController>().changeSprite(state);

        if (state)
        {
            GameObject.Find("MusicSource").audio.volume = 1;
        }
        else
        {
            GameObject.Find("MusicSource").audio.volume = 0;
        }

    }

	void OnPointerDown(Vector3 position)
	{
		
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
					switch (obj.name)
					{
                    case "btn_restart":
                        _restartPressed = true;
                        BxLib.BxAds.BxAds.GetInstance().OnLose(true);
                        break;
					case "btn_mainmenu":
                        _restartPressed = false;
                        BxLib.BxAds.BxAds.GetInstance().OnLose(true);
                        break;
					case "btn_resume":
						Resume();
						break;
					case "btn_back":
						goMenuNoIngame();
						break;
					case "btn_cruz":
						if (_inGame)
                        {
                            Resume();
                        }
                        else
                        {
                            goMenuNoIngame();
                        }
						break;
                    case "btn_inputmode1":
                        setInputMode(eInputMode.turnAccelerometer, eInputMode.accelerateTouchArea);
                        break;
                    case "btn_inputmode2":
                        setInputMode(eInputMode.turnTouchButton, eInputMode.accelerateTouchButton);
                        break;
                    case "btn_inputmode3":
                        setInputMode(eInputMode.turnTouchArea, eInputMode.accelerateAutomatic);
                        break;
                    case "btn_music":
                        changeMusic();
                        break;
                    case "btn_sound":
                        changeSound();
                        break;
					case "btn_gdpr_show":
						ShowGDPR();
						break;
					case "btn_gdpr_no":
						HideGDPR();
						break;
					case "btn_gdpr_revoke":
						RevokeGDPR();
						break;
					case "btn_privacy_policy":
						ShowPrivacyPolicy ();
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
            if(!_inGame)
            {
				if (_panel_gdpr_active == false)
				{
                	goMenuNoIngame();
				} 
				else 
				{
					HideGDPR ();
				}
            }
            else
            {
                Resume();
            }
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

    private void RestartCallback()
    {
        GameObject.Find("Game").GetComponent<Game>().SavePlayerGameInfo();
        GameObject.Find("Game").GetComponent<Game>().init();
    }
    private void ExitIngameCallback()
    {
        GameObject.Find("Game").GetComponent<Game>().SavePlayerGameInfo();
        GameObject.Find("Game").GetComponent<Game>().setMusic(false);
        Time.timeScale = 1;
        Application.LoadLevel("SceneCarSelection");
    }
    
    private void goMenuNoIngame()
	{
        Application.LoadLevel("SceneMainMenu");
    }

	private void Resume()
	{
		GameObject.Find("Game").GetComponent<Game>().setGameState(eGameState.begin);
		Destroy (gameObject);
	}

	private void ShowGDPR()
	{
		if (_panel_gdpr_active == false)
		{
			_panel_gdpr_active = true;
			_panel_gdpr.SetActive (_panel_gdpr_active);
		}
	}

	private void HideGDPR()
	{
		_panel_gdpr_active = false;
		_panel_gdpr.SetActive (_panel_gdpr_active);
	}

	private void RevokeGDPR()
	{
		Debug.Log ("RevokeGDPR()");
		BxLib.BxAds.BxAds.GetInstance ().saveConsentAccepted (false);
	}

	public void ShowPrivacyPolicy()
	{
		Application.OpenURL(BxLib.BxAds.BxAds.GetInstance ().GetStringProperty ("url_privacy_policy", "https://publisher.example/RTT/privacy-policy/"));
	}

	public void onAdLoadClosed ()
	{
		
	}
	
	public void onAdWinClosed ()
	{
		
	}
	
	public void onAdLoseClosed ()
	{
        if (_restartPressed)
        {
            RestartCallback();
        }
        else
        {
            ExitIngameCallback();
        }
		
	}
	
	public void onAdExitClosed()
	{
		
	}
	
	public void onAdRewardedClosed(bool result)
	{
		
	}
}
