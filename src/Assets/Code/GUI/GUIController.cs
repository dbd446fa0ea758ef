/*
 * Swaps the in-game GUI prefabs as the game state changes. changeGui spawns the prefab for the new
 * state, destroys the ones it replaces and sets the global audio volume. The end and revive states
 * are delayed through Invoke, so the end screen appears after 4 seconds and the ad exit call
 * follows 0.3 seconds later. llamarEndSinDelay performs the same end steps immediately. The
 * private fields keep the live instances so that later states can destroy them.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	
	[SerializeField]
	private GameObject GuiEndGameType;
	[SerializeField]
	private GameObject GuiInGameType;
	[SerializeField]
	private GameObject GuiInGameOptionsType;
	[SerializeField]
	private GameObject GuiReviveType;
	private GameObject _guiEndGame;
	private GameObject _guiInGame;
	private GameObject _guiInGameOptions;
	private GameObject _guiRevive;


	// Use this for initialization
	void Start () {
		
	}

	
	public void changeGui(eGameState pState) {
		
		switch (pState) {
		case eGameState.end:
			if(Configuration.Instance.getSound()) {
				AudioListener.volume = 0.3f;
			}
			// Invoke finds these methods by their string names, so renaming the private methods
			// breaks the delayed calls without a compile error.
			Invoke("llamarEndConDelay",4.0f);
			Invoke("llamarEndConDelayBanner",4.3f);
			
			break;
		case eGameState.begin:
			// Begin brings back the in-game GUI, removes every overlay and restores full volume,
			// but only when sound is enabled.
			_guiInGame = (GameObject)Instantiate(GuiInGameType, Vector3.zero, new Quaternion(0,0,0,0));
			Destroy(_guiEndGame);
			Destroy(_guiInGameOptions);
			Destroy(_guiRevive);
			if(Configuration.Instance.getSound()) {
				AudioListener.volume = 1;
			}
			
			
			break;
		case eGameState.pause:
			_guiInGameOptions = (GameObject)Instantiate(GuiInGameOptionsType, Vector3.zero, new Quaternion(0,0,0,0));
			// Pause mutes audio whatever the sound setting is, so the next begin state has to
			// restore the volume.
			AudioListener.volume = 0;
			
			Destroy(_guiInGame);
			Destroy(_guiRevive);
			break;
			
		case eGameState.revive:
			if(Configuration.Instance.getSound()) {
				AudioListener.volume = 0.3f;
			}
			Invoke("llamarReviveConDelay",2.0f);
			break;
		}
	
	}

	/// <summary>
	/// This is the undelayed form of the end sequence. It builds the end screen and calls the ad
	/// exit in the same frame.
	/// </summary>
	public void llamarEndSinDelay() {
		_guiEndGame = (GameObject)Instantiate(GuiEndGameType, Vector3.zero, new Quaternion(0,0,0,0));
		Destroy(_guiInGame);
		Destroy(_guiRevive);
		BxLib.BxAds.BxAds.GetInstance().ExitGame();
	}

	private void llamarEndConDelay() {
		_guiEndGame = (GameObject)Instantiate(GuiEndGameType, Vector3.zero, new Quaternion(0,0,0,0));
		Destroy(_guiInGame);
		Destroy(_guiRevive);
	}

	private void llamarEndConDelayBanner() {
		BxLib.BxAds.BxAds.GetInstance().ExitGame();
	}

	private void llamarReviveConDelay() {
		Destroy(_guiInGame);
		_guiRevive = (GameObject)Instantiate(GuiReviveType, Vector3.zero, new Quaternion(0,0,0,0));
	}
}
