/// <summary>
/// The round's state, read and set by the scripts without a reference.
/// </summary>
public static class GameManager {
	public static bool gamePause;
	public static bool gameOver;
	public static bool testing;
}
