/*
 * The UI roots UISceneMgr.LoadScene is asked for; only Login loads one.
 */

public enum UISceneType
{
    Login,
    Home,
    Slect,
    Fight
}
