/*
 * Lets the player pick day or night. A finished touch over btn_day or btn_night stores the choice
 * in Configuration and loads the matching in-game scene. If input selection has not been shown
 * yet, it loads the input-selection scene first. btn_back and Escape return to mode selection.
 */
using UnityEngine;

public class GuiTimeSelection : MonoBehaviour {

	[SerializeField]
	private LayerMask Layer;
	

	void Start () {
		
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(),Configuration.Instance.getScaleYFactor(),1);
	}
	
	// Update is called once per frame
	void Update () {
		
		leerTouch();
	}
	
	
	void OnPointerDown (Vector3 position) {
		
		foreach (Camera cam in Camera.allCameras) {
			
			
			if( cam.name == "GUI Camera"){
				
				Ray ray = cam.ScreenPointToRay( position );
				RaycastHit hit = new RaycastHit();
				
				bool didHit = Physics.Raycast( ray, out hit, 10.0f, Layer);
				
				if( didHit ){
					
					GameObject target = hit.transform.gameObject;
					
					switch (target.name){
						
					case "btn_day":
						Configuration.Instance.setNightMode(false);
						// Once input selection has been shown, day goes to SceneInGame and night
						// to SceneInGameNight. Otherwise both go to SceneInputSelection, with the
						// night mode already stored.
						if(Configuration.Instance.getInputSelectionShowed()) {
							Application.LoadLevel("SceneInGame");
						} else {
							Application.LoadLevel("SceneInputSelection");
						}
						break;
						
					case "btn_night":
						Configuration.Instance.setNightMode(true);
						if(Configuration.Instance.getInputSelectionShowed()) {
							Application.LoadLevel("SceneInGameNight");
						} else {
							Application.LoadLevel("SceneInputSelection");
						}
						break;
						
					case "btn_back":
						Application.LoadLevel("SceneModeSelection");
						break;
					}
				}
			}
		}
	}

	void leerTouch() {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			Application.LoadLevel("SceneModeSelection");
		}
		
		foreach (Touch touch in Input.touches) {
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			// Handle finger movements based on tocuh phase.
			if (touch.phase == TouchPhase.Ended) {
				OnPointerDown(pos);
			}
		}
	}
}
