/// <summary>
/// The four phases the game can be in, from menu to death.
/// </summary>
public enum GameState
{
    Menu,
    Playing,
    Pause,
    Death
}
