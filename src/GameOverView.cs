/// <summary>
/// Shown when the round's time runs out; Return goes on to the credits.
/// </summary>
public class GameOverView : MenuViewBase
{
    protected override UIStates State => UIStates.GameOver;
}
