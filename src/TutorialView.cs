/// <summary>
/// The instructions; Return starts the round.
/// </summary>
public class TutorialView : MenuViewBase
{
    protected override UIStates State => UIStates.Tutorial;
}
