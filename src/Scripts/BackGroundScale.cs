using UnityEngine;

public class BackGroundScale : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Stretches the background by the configured X and Y factors; Z stays 1 so depth is
		// unchanged.
		transform.localScale = new Vector3(Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1);			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
