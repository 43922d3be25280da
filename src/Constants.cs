/// <summary>
/// Global mutable game state shared by every script; nothing resets these between rounds.
/// </summary>
public class Constants
{
    
    public static bool IsSFXActive;
    public static bool IsMusicActive;
    public static float FamilyWaitingTime;

    public static int LoveValue;
    public static int SadnessValue;
    public static int LaughValue;
    public static int FamilyNeedsValue;
    public static int CurrentFamilyMemberIndex;
    /// <summary>
    /// Starts false and is set false on a sadness loss; no shown code sets it true.
    /// </summary>
    public static bool isPlayerWin;
}
