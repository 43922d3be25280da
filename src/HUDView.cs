using TMPro;

/// <summary>
/// The round's HUD: laughter, sadness, the family member being served and its needs; the round's
/// time shows on the TextTimerView beside timerController.
/// </summary>
public class HUDView : ViewBase
{
    public TMP_Text laughText;
    public TMP_Text sadnessText;
    public TMP_Text familyMemberText;
    public TMP_Text familyNeedsText;
    public TextTimerController timerController;

    /// <summary>
    /// Shows the values in Constants.
    /// </summary>
    public void UpdateView()
    {
        laughText.text = "Laughter: " + Constants.LaughValue;
        sadnessText.text = "Sadness: " + Constants.SadnessValue;
        familyMemberText.text = "Family member: " + (Constants.CurrentFamilyMemberIndex + 1);
        familyNeedsText.text = "Needs: " + Constants.FamilyNeedsValue;
    }
}
