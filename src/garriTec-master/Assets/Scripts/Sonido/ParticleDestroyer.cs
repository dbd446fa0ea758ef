using UnityEngine;

public class ParticleDestroyer : MonoBehaviour {
	private float timeOut = 1.5f;
	// Use this for initialization
	void Start () {
		// The string must match DestroyNow; the object goes timeOut seconds after Start.
		Invoke("DestroyNow", timeOut);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void DestroyNow() {
		GameObject.Destroy(this.gameObject);
	}

}
