/// <summary>
/// The title screen; Return goes on to the tutorial.
/// </summary>
public class MainMenuView : MenuViewBase
{
    protected override UIStates State => UIStates.Main;
}
