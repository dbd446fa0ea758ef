using UnityEngine;

public class CarShadowController : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {

		transform.position = new Vector3(transform.parent.position.x , 0.05f , transform.parent.position.z);


		// Keep only the parent's yaw so the shadow stays flat.
		transform.rotation = Quaternion.Euler( 0, transform.parent.rotation.eulerAngles.y , 0);

	}
}
