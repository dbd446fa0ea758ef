/*
 * Boot loader that survives scene changes and keeps a single instance, optionally wiping saved
 * data first. Update advances one step per frame, loading one resource per step and filling the
 * progress bar by 10% per step. At step 10 it creates the persistent MusicSource, schedules the
 * daily notification and tells BxAds loading finished; when the load ad closes, the GUI hides and
 * the main menu loads after one second.
 */
using UnityEngine;

public class Main : MonoBehaviour,BxLib.BxAds.IBXListener {

    [SerializeField] bool _reset;

	[SerializeField] TextMesh text;
	[SerializeField] Material _progressBar;
	[SerializeField] GameObject _gui;
	
	private bool loading;
	private float progress;
	private int state;

    public Main() {}

    #region Singleton
    static Main s_instance = null;

    void Awake()
    {
        if (_reset)
        { 
            //borrar datos
            Configuration.Instance.resetGame();
        }

        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
		BxLib.BxAds.BxAds.GetInstance().RemoveListener(this);
		// Only the registered instance clears the static, so a destroyed duplicate leaves it
		// intact.
		if (s_instance == this)
        {
            s_instance = null;
        }
    }   
    #endregion

    private void Initialize()
    {
		loading = true;
        state = 0;     
    }

	void Start () {
		BxLib.BxAds.BxAds.GetInstance().AddListener(this);
		// Width follows state × 0.1, so step 5 draws half the bar.
		_progressBar.SetFloat ("_Width", state * 0.1f);
		if (text != null) {
			text.text = (state * 10).ToString () + " %";
		}
	}

	void Update () {
		if (loading) {
			_progressBar.SetFloat ("_Width", state * 0.1f);

			if (text != null) {
				if (state < 10) {
					text.text = (state * 10).ToString () + " %";
				} else {
					text.text = "100 %";
				}
			}

			switch(state){


			case 1:
				loadPrefab("PrefabsObjects",false);
				break;
			case 2:	
				loadPrefab ("PrefabsPlayerCars",false);
				break;
			case 3:	
				loadPrefab ("PrefabsIAcars",false);
				break;
			case 4:	
				loadPrefab ("PrefabsRoads",false);
				break;
			case 5:	
				loadPrefab ("PrefabsList",true);
				break;
			case 6:	
				loadMusic("Music/tr1");
				break;
			case 7:	
				loadMusic("Music/tr2");
				break;
			case 8:	
				loadMusic("Music/tr3");
				break;
			case 9:
				loadMusic ("Music/tr4");				
				break;
			case 10:	
				loadPrefab("MusicSource",true);
				loading = false;
				BxLib.BxAds.BxAds.GetInstance().ClearGameNotifications();
				BxLib.BxAds.BxAds.GetInstance().SetGameNotificationActive(true);
				BxLib.BxAds.BxAds.GetInstance().SetGameNotification(BxLib.BxAds.BxAds.GetInstance().GetLanguageValue("dailyNotificationTitle"),BxLib.BxAds.BxAds.GetInstance().GetLanguageValue("dailyNotificationMessage"), 24*60*60*3 ,1);
				BxLib.BxAds.BxAds.GetInstance().OnLoaded();
				break;
			}

			// State stops at 11, after which loading is false and no step runs again.
			if(state <= 10){
				state++;	
			}
		}
	}

	
	//Resource load
	void loadMusic(string pName){
		Resources.Load (pName);
	}
	
	/// <summary>
	/// Non-persistent resources are instantiated and destroyed at once; persistent ones are renamed
	/// to drop the clone suffix, so name and tag lookups match, and parented under this object so
	/// they outlive scene loads.
	/// </summary>
	void loadPrefab(string pName, bool pPersist){
		
		GameObject _Instance = (GameObject)Instantiate(Resources.Load(pName));
		
		if (pPersist) {
			_Instance.name = pName;
			_Instance.transform.parent = gameObject.transform;
		}else{
			Destroy(_Instance);
		}
		
	}

	void loadMainMenu(){
		Application.LoadLevel("SceneMainMenu");
	}
	
	///////////////
	///BxLib///////
	///////////////
	public void onAdLoadClosed() {
		_gui.SetActive (false);
		Invoke("loadMainMenu", 1f);
	}
	
	public void onAdWinClosed() { }
	
	public void onAdLoseClosed() { }
	
	public void onAdExitClosed() { }
	
	public void onAdRewardedClosed(bool result) { }
}
