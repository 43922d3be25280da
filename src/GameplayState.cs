/// <summary>
/// A round: the family's members are served in turn against the round timer. It ends when the last
/// member is served, a win, or when the time runs out.
/// </summary>
public class GameplayState : GameState
{
    public static GameplayState singleton;

    public HUDView hud;
    public EnemyController[] enemies;
    /// <summary>
    /// What each family member needs, in the order they are served.
    /// </summary>
    public int[] familyMembersNeeds;

    private void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Starts a round from its starting values, with the enemies moving and the timer running.
    /// </summary>
    public override void EnterState()
    {
        Constants.LaughValue = 0;
        Constants.SadnessValue = 0;
        Constants.CurrentFamilyMemberIndex = 0;
        Constants.FamilyNeedsValue = familyMembersNeeds[0];
        Constants.isPlayerWin = false;

        foreach (EnemyController enemy in enemies)
        {
            enemy.Initialize();
        }

        hud.timerController.TimerCompleted += ExitState;
        hud.timerController.StartTimer(Constants.FamilyWaitingTime);
        UpdateHUD();
    }

    /// <summary>
    /// Moves on to the next member and its needs; past the last one the player wins and the round
    /// ends.
    /// </summary>
    public void NextFamilyMember()
    {
        Constants.CurrentFamilyMemberIndex++;

        if (Constants.CurrentFamilyMemberIndex < familyMembersNeeds.Length)
        {
            Constants.FamilyNeedsValue = familyMembersNeeds[Constants.CurrentFamilyMemberIndex];
        }
        else
        {
            Constants.isPlayerWin = true;
            ExitState();
        }
    }

    public void UpdateHUD()
    {
        hud.UpdateView();
    }

    protected override void ExitState()
    {
        hud.timerController.TimerCompleted -= ExitState;
        hud.timerController.StopTimer();
        hud.HideView();
        StateFinalized?.Invoke(GameStates.Gameplay);
    }
}
