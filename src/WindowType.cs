/*
 * The windows UIWindowMgr.LoadWindow can build; each member picks a prefab under UIPrefab (AD
 * builds none).
 */

public enum WindowType
{
    LoginBg,
    BgOrnamental,
    LoginPanel,
    LoginBottom,
    AD,
    Over,
    OverStar,
    OverFailTimes,
    Countdown
}
