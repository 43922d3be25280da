/// <summary>
/// Global mutable game state shared by every script; GameplayState resets the round's values when a
/// round starts.
/// </summary>
public class Constants
{
    
    public static bool IsSFXActive;
    public static bool IsMusicActive;
    public static float FamilyWaitingTime = 120;

    public static int LoveValue;
    public static int SadnessValue;
    public static int LaughValue;
    public static int FamilyNeedsValue;
    public static int CurrentFamilyMemberIndex;
    /// <summary>
    /// Set false when a round starts and on a sadness loss, true when the last family member is served.
    /// </summary>
    public static bool isPlayerWin;
}
