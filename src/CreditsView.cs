/// <summary>
/// Shown after a win or the game over screen; Return goes back to the main menu.
/// </summary>
public class CreditsView : MenuViewBase
{
    protected override UIStates State => UIStates.Credits;
}
