/*
 * Gives a sprite button press feedback. Each frame it clears the pressed flag, casts a ray through
 * the camera named GUI Camera for every current touch, and sets pressed only if a ray hits this
 * object's collider within 20 units. Update then picks a target scale and a target color, and
 * SetButtonSpriteRenderersColor eases the transform and renderers toward them. If no renderers are
 * assigned, Start looks for a child tagged ButtonEffect; if it finds none, only the scale
 * animates.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour {

	[SerializeField] LayerMask _layer;
	[SerializeField] Color _ColorPressed = Color.green;
	[SerializeField] Color _ColorReleased = Color.white;
	[SerializeField] SpriteRenderer[] _ButtonRenders;
	[SerializeField] float _scaleFactor = 0.02f;
	
	private bool _changeColor = true;
	
	private Color _colorTo;
	
	private Vector3 _scaleTo;
	
	private Vector3 _originalScale;

	private bool pressed;
	
	private Camera _camera;
	
	//---------------------------------------------
	
	void Start()
	{
		foreach (Camera cam in Camera.allCameras) {
			if(cam.name == "GUI Camera"){
				_camera = cam;
			}
		}
		_originalScale = transform.localScale;
				
		if(_ButtonRenders.Length == 0) 
			findRenderers();
		
		if(_ButtonRenders.Length == 0) 
			_changeColor = false;
	
		else{
			
			_colorTo = _ColorReleased;
			
			_ButtonRenders[0].color = _ColorReleased;
		
		}	
	}

	// Update is called once per frame
	void Update () {
		
		CheckTouch();			

		if(pressed){
			
			_colorTo = _ColorPressed;
			
			// With the default factor 0.02, a scale of (1,1,1) grows to (1.02,1.02,1.02).
			_scaleTo = _originalScale*(1+_scaleFactor);
			
		}else{
			
			_scaleTo = _originalScale;

			_colorTo = _ColorReleased;
		}
		
		SetButtonSpriteRenderersColor(_colorTo);
		
	}

	void CheckTouch()
	{

		CheckOnMobile();

	}


	void OnPointerStay( Vector3 pointer )
	{

		Ray ray = _camera.ScreenPointToRay(pointer);
				
		RaycastHit hit = new RaycastHit();
		
		bool isCollider = Physics.Raycast (ray, out hit, 20f);
				
		if (isCollider) 
		{
			GameObject target = hit.transform.gameObject;

			if(target == this.gameObject)
			{
				pressed = true;
			}
		}
	}
	
	void SetButtonSpriteRenderersColor(Color to)
	{
		// The lerp factor scales with frame time. At 60 fps it is about 1.67 while pressed, which
		// Lerp clamps to an instant jump, and about 0.083 on release, so the button snaps in and
		// eases back. While time is paused deltaTime is zero, so speed is forced to 1.
		float speed = Time.deltaTime * 100;

		if(!pressed) speed *= 0.05f;

		if(Time.timeScale == 0) speed = 1f;

		if(transform.localScale != _scaleTo)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, _scaleTo, speed);
		}
		
		if (_changeColor) 
		{
			// Only the first renderer's color decides whether all of them are lerped.
			if(_ButtonRenders[0].color != to) 
			{
				for(int i = 0; i < _ButtonRenders.Length; i++)
				{
					_ButtonRenders[i].color = Color.Lerp(_ButtonRenders[i].color, to, speed);
				}
			}
		}
		
	}

	void CheckOnEditor()
	{
		pressed = false;

		if (Input.GetMouseButton(0))
		{
			OnPointerStay (Input.mousePosition);
		}
	}

	void CheckOnMobile()
	{

		pressed = false;

		if( Input.touches.Length > 0 )
		{
			foreach (Touch touch in Input.touches)
			{

				OnPointerStay(new Vector3(touch.position.x, touch.position.y, 0));

			}
		}

	}
	

	void findRenderers(){
		foreach(Transform childr in transform)
		{
			if(childr.tag == "ButtonEffect"){
				_ButtonRenders = new SpriteRenderer[1];
				_ButtonRenders[0] = (SpriteRenderer)childr.renderer;
				break;
			}
		}
	}
	
}
