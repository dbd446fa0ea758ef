/*
 * Deactivates any active AI car that enters this trigger, which frees it for reuse by the pool,
 * and keeps its own rotation at identity every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class IACarDelete : MonoBehaviour {

	
	//-------------
	// Monobehavior methods
	//-------------
	
	void Start () {

	}
	
	void Update () {
		transform.rotation = Quaternion.Euler(0,0,0);
	}
	
	private void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "IACar" && other.gameObject.GetComponent<IACarController>().getIsActive()){
			other.gameObject.GetComponent<IACarController>().setIsActive(false);
		}
	}
	
}
