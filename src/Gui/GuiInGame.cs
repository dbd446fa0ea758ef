using UnityEngine;

public class GuiInGame : MonoBehaviour
{
	[SerializeField]
	private LayerMask Layer;
	[SerializeField]
	private GameObject _btn_left;
	[SerializeField]
	private GameObject _btn_right;
	[SerializeField]
	private GameObject _btn_gas;
	[SerializeField]
	private GameObject _btn_brake;
	[SerializeField]
	private GameObject _btn_horn;
	[SerializeField]
	private GameObject _btn_pause;
	[SerializeField]
	private TextMesh _labelSpeed;
	[SerializeField]
	private TextMesh _labelTime;
	[SerializeField]
	private TextMesh _labelScore;
	[SerializeField]
	private TextMesh _labelHealth;
	[SerializeField]
	private TextMesh _labelDistance;

	private Game _game;
	private sInputMode _mode;

	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);
		_game = GameObject.Find("Game").GetComponent<Game>();
		_mode = Configuration.Instance.getInputMode();

		_btn_left.SetActive(_mode.turnMode == eInputMode.turnTouchButton);
		_btn_right.SetActive(_mode.turnMode == eInputMode.turnTouchButton);
		_btn_gas.SetActive(_mode.accelerateMode == eInputMode.accelerateTouchButton);
		_btn_brake.SetActive(_mode.accelerateMode != eInputMode.accelerateTouchArea);
	}

	// Update is called once per frame
	void Update ()
	{
		updateLabels();

		eGameState state = _game.getGameState();
		if (state == eGameState.play || state == eGameState.begin)
		{
			leerTouch(state == eGameState.play);
		}
	}

	void updateLabels()
	{
		CarController car = _game.getPlayerCar().GetComponent<CarController>();
		_labelSpeed.text = car.speedometer.KPH.ToString("0") + " km/h";
		_labelTime.text = _game.getTimer().ToString("0");
		_labelScore.text = _game.getScore().ToString("0");
		_labelHealth.text = _game.getHealth().ToString("0");
		if (_game.GameMode == eGameMode.Race)
		{
			_labelDistance.text = _game.getRaceDistance().ToString("0") + " m";
		}
		else
		{
			_labelDistance.text = (_game.getCheckPointDistance() - car.transform.position.z).ToString("0") + " m";
		}
	}

	GameObject getButton(Vector3 position)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name == "GUI Camera")
			{
				Ray ray = cam.ScreenPointToRay(position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 10, Layer))
				{
					return hit.transform.gameObject;
				}
			}
		}
		return null;
	}

	void leerTouch(bool pDrive)
	{
		#if UNITY_ANDROID
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			pause();
			return;
		}
		#endif

		bool left = false, right = false, gas = false, brake = false, areaLeft = false, areaRight = false;
		CarController.Inputer inputer = _game.getPlayerCar().GetComponent<CarController>().getInputer();

		foreach (Touch touch in Input.touches)
		{
			Vector3 v2Pos = Vector3.zero;
			v2Pos.x = touch.position.x;
			v2Pos.y = touch.position.y;
			GameObject obj = getButton(v2Pos);
			string btn = obj == null ? "" : obj.name;

			if (touch.phase == TouchPhase.Ended)
			{
				if (btn == "btn_pause")
				{
					pause();
					return;
				}
			}
			else if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				switch (btn)
				{
				case "btn_left":
					left = true;
					break;
				case "btn_right":
					right = true;
					break;
				case "btn_gas":
					gas = true;
					break;
				case "btn_brake":
					brake = true;
					break;
				case "btn_horn":
					if (pDrive && touch.phase == TouchPhase.Began)
					{
						inputer.SetHorn(true);
					}
					break;
				case "":
					if (touch.position.x < Screen.width * 0.5f)
					{
						areaLeft = true;
					}
					else
					{
						areaRight = true;
					}
					break;
				}
			}
		}

		if (!pDrive)
		{
			return;
		}

		float horizontal;
		if (_mode.turnMode == eInputMode.turnAccelerometer)
		{
			horizontal = Mathf.Clamp(Input.acceleration.x, -1, 1);
		}
		else
		{
			if (_mode.turnMode == eInputMode.turnTouchArea)
			{
				left = areaLeft;
				right = areaRight;
			}
			horizontal = (right ? 1 : 0) - (left ? 1 : 0);
		}

		if (_mode.accelerateMode == eInputMode.accelerateAutomatic)
		{
			gas = true;
		}
		else if (_mode.accelerateMode == eInputMode.accelerateTouchArea)
		{
			gas = areaRight;
			brake = areaLeft;
		}
		inputer.SetAxis(brake ? -1 : (gas ? 1 : 0), horizontal);
	}

	void pause()
	{
		_game.setGameState(eGameState.pause);
	}
}
