using UnityEngine;

/// <summary>
/// The message the player typed, kept as PlayerPrefs "InputMessage", where Signal reads it.
/// </summary>
public static class GameStatus {
	public static string InputText
	{
		get { return PlayerPrefs.GetString("InputMessage", ""); }
		set { PlayerPrefs.SetString("InputMessage", value); }
	}
}
