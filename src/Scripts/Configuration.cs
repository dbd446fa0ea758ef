/*
 * Wraps PlayerPrefs in typed getters and setters for sound, game mode, input, car choice and
 * achievement counts, returning a default when a key was never saved. Booleans are stored as 1 or
 * 0. It also loads the in-game scene that matches the saved night setting, and it can wipe all
 * saved data and reload the store.
 */
using UnityEngine;

public class Configuration
{
	static Configuration _instance = new Configuration();
	public static Configuration Instance { get { return _instance; } }

	bool getBool(string key, bool def)
	{
		// Any stored value other than 1 reads as false.
		return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
	}

	void setBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	//sound
	public bool getSound() { return getBool("sound", true); }
	public bool getMusic() { return getBool("music", true); }
	public void changeSound() { setBool("sound", !getSound()); }
	public void changeMusic() { setBool("music", !getMusic()); }

	//gui scale against a 16:9 layout
	public float getScaleXFactor() { return (float)Screen.width / Screen.height / (16f / 9f); }
	/// <summary>
	/// Height is never scaled and only X adapts: a 4:3 screen gives an X factor of 0.75, and 16:9
	/// gives 1.
	/// </summary>
	public float getScaleYFactor() { return 1; }

	//game
	public eGameMode getGameMode() { return (eGameMode)PlayerPrefs.GetInt("gameMode", (int)eGameMode.OneWay); }
	public void setGameMode(eGameMode mode) { PlayerPrefs.SetInt("gameMode", (int)mode); }
	public bool getNightMode() { return getBool("nightMode", false); }
	public void setNightMode(bool night) { setBool("nightMode", night); }

	//input
	public void setTurnMode(eInputMode mode) { PlayerPrefs.SetInt("turnMode", (int)mode); }
	public void setAccelerationMode(eInputMode mode) { PlayerPrefs.SetInt("accelerateMode", (int)mode); }

	public sInputMode getInputMode()
	{
		sInputMode mode;
		// Enums are stored as ints, so reordering eInputMode changes what saved choices mean.
		mode.turnMode = (eInputMode)PlayerPrefs.GetInt("turnMode", (int)eInputMode.turnTouchButton);
		mode.accelerateMode = (eInputMode)PlayerPrefs.GetInt("accelerateMode", (int)eInputMode.accelerateTouchButton);
		return mode;
	}

	public bool getInputSelectionShowed() { return getBool("inputSelectionShowed", false); }
	public void setInputSelectionShowed() { setBool("inputSelectionShowed", true); }
	public bool getLoginLeaderboardShowed() { return getBool("loginLeaderboardShowed", false); }
	public void setLoginLeaderboardShowed() { setBool("loginLeaderboardShowed", true); }

	//player car
	public ePlayerCarType getPlayerCarType() { return (ePlayerCarType)PlayerPrefs.GetInt("playerCar", (int)ePlayerCarType.CarPontiac); }
	public void setPlayerCarType(ePlayerCarType car) { PlayerPrefs.SetInt("playerCar", (int)car); }
	/// <summary>
	/// Each car has its own key, made by appending the car's enum name to carColor.
	/// </summary>
	public int getPlayerCarColor(ePlayerCarType car) { return PlayerPrefs.GetInt("carColor" + car, 0); }
	public void setPlayerCarColor(ePlayerCarType car, int color) { PlayerPrefs.SetInt("carColor" + car, color); }

	public bool getShowUnlockGui()
	{
		// Reads the store, so the first call creates and loads the store singleton.
		return !Market.Store.Instance.FindTicket("unlockall").IsBought();
	}

	//achievements
	public int getPlayerWonRaces() { return PlayerPrefs.GetInt("wonRaces", 0); }
	public void setPlayerWonRaces(int count) { PlayerPrefs.SetInt("wonRaces", count); }
	public int getPlayerCheckpoints() { return PlayerPrefs.GetInt("checkpoints", 0); }
	public void setPlayerCheckpoints(int count) { PlayerPrefs.SetInt("checkpoints", count); }
	public int getPlayerOvertakes() { return PlayerPrefs.GetInt("overtakes", 0); }
	public void setPlayerOvertakes(int count) { PlayerPrefs.SetInt("overtakes", count); }

	public void loadIngame()
	{
		Application.LoadLevel(getNightMode() ? "SceneInGameNight" : "SceneInGame");
	}

	public void resetGame()
	{
		// Removes every PlayerPrefs key, not only this class's keys. Load then rebuilds the
		// default catalogue but does not save it, so the defaults stay only in memory until the
		// next Give or Take.
		PlayerPrefs.DeleteAll();
		Market.Store.Instance.Load();
	}
}
