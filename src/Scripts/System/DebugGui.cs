/*
 * Shows an on-screen debug log and a small touch menu, kept as a single instance that survives
 * scene loads. Each frame it copies the log text into a TextMesh and checks for finished touches.
 * Each finished touch is raycast from the assigned camera and dispatched by the name of the object
 * hit. The menu can pause the game, toggle and resize the log text, clear the log and grant coins.
 * Text size and visibility persist in PlayerPrefs.
 */
using UnityEngine;

public class DebugGui : MonoBehaviour {
	// Singleton instance.
	static DebugGui s_instance = null;
	// Static singleton property.
	public static DebugGui Instance { get { return s_instance; } }

	// Use this for initialization
	void Awake () 
	{
		// The first instance becomes the singleton and survives scene loads; any later copy
		// destroys its own GameObject.
		if(s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy (gameObject); // Just one instance.			
		}
	}
	
	void OnDestroy()
	{
		// Only the registered instance clears the reference, so destroying a duplicate leaves the
		// singleton in place.
		if(s_instance == this) s_instance = null;
	}

	[SerializeField]
	Camera _camera;

	[SerializeField]
	TextMesh _text;

	[SerializeField]
	GameObject _textFPS;

	[SerializeField]
	GameObject _menu;

	float _lastTimeScale;
	// Use this for initialization
	void Start () 
	{
		Debug.ActivateLog();
		_menu.SetActive(false);
		// The scale keeps its direction and takes its magnitude from PlayerPrefs, falling back to
		// the current magnitude when none is saved.
		_text.transform.localScale = _text.transform.localScale.normalized * PlayerPrefs.GetFloat("DebugText_Size",_text.transform.localScale.magnitude);
		// The FPS object and the log text share one saved flag and stay hidden unless it is 1.
		_textFPS.SetActive(PlayerPrefs.GetInt("DebugText_Active",0)==1 ? true : false); 
		_text.gameObject.SetActive(PlayerPrefs.GetInt("DebugText_Active",0)==1 ? true : false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		_text.text = Debug.getLog();
		leerTouch();
	}

	
	private void	leerTouch()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
		}
		
		foreach(Touch touch in Input.touches)
		{
			Vector3	pos	= Vector3.zero;
			pos.x		= touch.position.x;
			pos.y		= touch.position.y;

			// Acts on touch release, so a held finger triggers nothing until it is lifted.
			if(touch.phase==TouchPhase.Ended)
			{
				OnPointerDown(pos);
			}
		}
	}


	void OnPointerDown(Vector3 position)
	{
		Ray ray = _camera.ScreenPointToRay(position);
		RaycastHit hitInfo = new RaycastHit();
		// The ray is only 1 unit long, so only buttons within that distance of the camera respond.
		bool hit = Physics.Raycast(ray, out hitInfo, 1f);
		//control del menu de debug
		if (hit) {
			GameObject gameObject = hitInfo.transform.gameObject;
			switch (gameObject.name) {
			case "btnMenu":
				ActivateMenu();
				break;
			case "btnShow":
				ShowText();
				break;
			case "btnClear":
				Clear();
				break;
			case "btnSize+":
				SizeUp();
				break;
			case "btnSize-":
				SizeDown();
				break;
			case "btnCoins":
				setCoins();
				break;
			default:
				break;
			}		
		}
	}

	void setCoins()
	{
		// Adds 500000 coins and saves the store straight away.
		Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), Mathf.Floor(500000));
		Market.Store.Instance.Save();
	}

	void SizeUp()
	{
		// Each step scales by 10%: magnitude 1 becomes 1.1, and SizeDown brings it back to 1.
		_text.transform.localScale = _text.transform.localScale * 1.1f;
		PlayerPrefs.SetFloat("DebugText_Size",_text.transform.localScale.magnitude);
	}

	void SizeDown()
	{
		_text.transform.localScale = _text.transform.localScale / 1.1f;
		PlayerPrefs.SetFloat("DebugText_Size",_text.transform.localScale.magnitude);
	}

	void Clear()
	{
		Debug.Clear();
	}

	void ActivateMenu()
	{
		// Opening the menu remembers the time scale and sets it to 0; closing restores the
		// remembered value.
		bool showMenu = _menu.activeSelf;
		if(showMenu)
		{
			Time.timeScale = _lastTimeScale;
		}else{
			_lastTimeScale = Time.timeScale;
			Time.timeScale = 0;
		}
		_menu.SetActive(!showMenu);
	}

	void ShowText()
	{
		// The FPS object takes the text's new state so both stay in step, and the saved flag is
		// read after the toggle.
		_textFPS.SetActive(!_text.gameObject.activeSelf);
		_text.gameObject.SetActive(!_text.gameObject.activeSelf);
		PlayerPrefs.SetInt("DebugText_Active",_text.gameObject.activeSelf ? 1 : 0);
	}
}
