using UnityEngine;

public class FPS : MonoBehaviour {

	private float _timer;
	private int _fps;
	[SerializeField]
	private TextMesh text;

	// Use this for initialization
	void Start () 
	{
		_timer = 0; 
		_fps = 0;

	}

	// Update is called once per frame
	void Update () {
		_timer += Time.deltaTime;
		_fps++;
		// Frames are counted over a window just over one second; the overshoot is discarded.
		if(_timer > 1)
		{
			_timer = 0; //reinicio del timer para recalcular el FPS 
			if (text != null)
			{
				text.text = _fps.ToString();
			} 
			_fps = 0;
		}
	}
}
