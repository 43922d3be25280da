/// <summary>
/// The game's flow, as GameManager steps through it.
/// </summary>
public enum GameStates
{
    Main, Instructions, Gameplay, GameOver, Credits
}
