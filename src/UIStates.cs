/// <summary>
/// The menu that raised ViewCompleted.
/// </summary>
public enum UIStates
{
    Main, Tutorial, GameOver, Credits
}
