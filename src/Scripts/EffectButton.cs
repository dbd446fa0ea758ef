/*
 * Swaps the sprite on a named child to show a touch button's state, using _Img entries 0, 1 and 2
 * for the normal, pressed and disabled images. While enabled, Update routes each touch by phase to
 * a handler that casts a ray through the GUI Camera. A touch that begins on this object shows the
 * pressed image and sets isActive. Moving over the button or off it toggles between pressed and
 * normal. A touch that ends over any collider restores the normal image. OnEnable resets to the
 * normal image, and Start shows the disabled image when enable is false.
 */
using UnityEngine;

public class EffectButton : MonoBehaviour {

	[Header("Imagenes de Boton")]
	[SerializeField] Sprite[] _Img;
	[SerializeField] string _Name_Obj_Sprite;

	private bool isActive;
	[SerializeField] private bool enable = true;

	public void setBtnEnable(bool val)
	{
		// Changing this after Start does not redraw the sprite; it only stops or resumes touch
		// handling in Update.
		enable = val;
	}
	
	public bool getBtnEnable()
	{
		return enable;
	}

	// Use this for initialization
	void Start () {
		if (!enable) {

				foreach(Transform child in this.GetComponentsInChildren<Transform>()){
						if (child.gameObject.name == _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [2];
						}
				}

		}
	}
	
	// Update is called once per frame
	void Update () {
			if (enable)
					leerTouch ();
	}

	/// <summary>
	/// Each handler only casts rays from cameras named GUI Camera, so with no such camera no touch
	/// has any effect.
	/// </summary>
	void OnPointerDown( Vector3 position ){
		
		foreach (Camera cam in Camera.allCameras) {
			if(cam.name == "GUI Camera"){
				
		Ray ray = cam.ScreenPointToRay(position);
		RaycastHit hit = new RaycastHit();
				
		bool isCollider = Physics.Raycast (ray, out hit, 10f);
					
				if (isCollider) {
					GameObject target = hit.transform.gameObject;
					if (target == this.gameObject) {
						isActive = true;
						foreach(Transform child in this.GetComponentsInChildren<Transform>()){
							if (child.gameObject.name == _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [1];
							}
						}
					}
				}
			}
		}
	}
	
	void OnPointerUp( Vector3 position ){
		
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "GUI Camera") {

				Ray ray = cam.ScreenPointToRay (position);
				RaycastHit hit = new RaycastHit ();
					
				bool isCollider = Physics.Raycast (ray, out hit, 10f);
					
				if(hit.transform != null){

				if (isCollider) {
					GameObject target = hit.transform.gameObject;
						isActive = false;
						foreach(Transform child in this.GetComponentsInChildren<Transform>()){
							if (child.gameObject.name == _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [0];
							}
						}
				}
				}
			}
		}
	}
	
	void OnPointer ( Vector3 position ){
			foreach (Camera cam in Camera.allCameras) {
				if (cam.name == "GUI Camera") {
						
					Ray ray = cam.ScreenPointToRay (position);
					RaycastHit hit = new RaycastHit ();
					
					bool isCollider = Physics.Raycast (ray, out hit, 10f);
					
					if (isCollider) {
						GameObject target = hit.transform.gameObject;
						if (target != this.gameObject) {
							isActive = false;
							foreach(Transform child in this.GetComponentsInChildren<Transform>()){
								if (child.gameObject.name == _Name_Obj_Sprite){
									child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [0];
								}
							}
						} else if (target == this.gameObject) {
							isActive = true;
							
							foreach(Transform child in this.GetComponentsInChildren<Transform>()){
								if (child.gameObject.name == _Name_Obj_Sprite){
									child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [1];
								}
							}
						}
					} else {
						// A move that hits no collider within 10 units counts as leaving the
						// button, the same as hitting another object.
						isActive = false;
						
						foreach(Transform child in this.GetComponentsInChildren<Transform>()){
							if (child.gameObject.name == _Name_Obj_Sprite){
								child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [0];
							}
						}
					}
					
				}
			}
	}
	
	void leerTouch(){
		foreach ( Touch touch in Input.touches ){
				
				Vector3 position = Vector3.zero;
				position.x = touch.position.x;
				position.y = touch.position.y;
				
				// Stationary and canceled phases are ignored, so a canceled touch leaves the last
				// sprite on screen.
				if ( touch.phase == TouchPhase.Began ){
						OnPointerDown( position );
				}else if ( touch.phase == TouchPhase.Ended ){
						OnPointerUp( position );
				}	else if(touch.phase == TouchPhase.Moved){
						OnPointer( position );
				}	
		}
	}


	/// <summary>
	/// Returns isActive, which is true from a touch landing on this object until the touch moves
	/// off it or ends over a collider.
	/// </summary>
	public bool isActiveThis ()
	{
		return isActive;
	}
	
	void OnEnable ()
	{
		foreach(Transform child in this.GetComponentsInChildren<Transform>()){
			if (child.gameObject.name == _Name_Obj_Sprite){
				child.gameObject.GetComponent<SpriteRenderer> ().sprite = _Img [0];
			}
		}
	}

}
