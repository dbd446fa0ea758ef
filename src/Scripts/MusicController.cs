/*
 * Persistent music player; ignoring listener volume keeps music audible when the sound setting
 * mutes the listener. In-game tracks rotate in order, wrapping to the first after the last.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	//music info
	[SerializeField] AudioClip MenuMusic;
	[SerializeField] AudioClip[] IngameMusic;
	private int indiceIngameMusic;
	
	void Start () {
		DontDestroyOnLoad(this.gameObject);
		audio.ignoreListenerVolume = true;
		indiceIngameMusic = 0;
		setMenuMusic ();
		if (!Configuration.Instance.getMusic ()) {
				audio.volume = 0;
			
		}
	}
	

	void Update () {
		
	}

	//musicControl
	public void setInGameMusic(){
		audio.clip = IngameMusic[indiceIngameMusic];
		audio.Play ();
		indiceIngameMusic++;
		if (indiceIngameMusic == IngameMusic.Length) {
			indiceIngameMusic = 0;

		}
	}

	public void setMenuMusic(){
		audio.clip = MenuMusic;
		audio.Play ();
	}
}
