using UnityEngine;

public class GuiInputSelection : MonoBehaviour 
{
    [SerializeField]
    private LayerMask Layer;
    [SerializeField]
    private GameObject _btn_back;
    [SerializeField]
    private GameObject _btn_play;
    [SerializeField]
    private GameObject _btn_input1;
    [SerializeField]
    private GameObject _btn_input2;
    [SerializeField]
    private GameObject _btn_input3;
    
	void Awake () 
	{

	}

	// Use this for initialization
	void Start () 
	{
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);              
        loadBtn_modes();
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
					case "btn_play":
						Configuration.Instance.setInputSelectionShowed();
						Configuration.Instance.loadIngame();
						break;
					case "btn_back":
						Back();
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
            Back();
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

    private void Back()
    {
        Application.LoadLevel("SceneTimeSelection");
    }
}
