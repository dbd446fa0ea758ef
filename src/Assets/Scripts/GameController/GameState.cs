using UnityEngine;

public class GameState
{
	private eGameState _state;

	public eGameState getGameState()
	{
		return _state;
	}

	/// <summary>
	/// Begin and pause set scaled time to 0; every other state restores 1. With pNotify false the
	/// GUI is not switched.
	/// </summary>
	public void setGameState(eGameState pState, bool pNotify)
	{
		_state = pState;
		//time stands still while counting down and in pause
		Time.timeScale = (pState == eGameState.begin || pState == eGameState.pause) ? 0 : 1;
		if (pNotify)
			GameObject.Find("GUI Camera").GetComponent<GUIController>().changeGui(pState);
	}
}
