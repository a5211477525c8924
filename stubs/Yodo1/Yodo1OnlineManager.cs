// Stand-in for the Yodo1 online settings the game reads. Nothing is fetched: the settings are
// fixed numbers here (seconds for the intervals, counts for the thresholds).
public static class Yodo1OnlineManager
{
    public static int GachaTimeInterval = 600;
    public static int RcTimeInterval = 3600;
    public static int ReviewControl = 3;
    public static int GameSuccesTime = 3;
    public static bool KTPlaySwitch = true;
}
