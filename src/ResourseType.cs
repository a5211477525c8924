/*
 * The Resources folders ResourceMgr.LoadResource builds paths in: UIPrefab\NoUI\, UIPrefab\UIRoot\,
 * UIPrefab\UIWindows\ and Json/.
 */

public enum ResourseType
{
    NoUI,
    UIRoot,
    UIWindows,
    Json
}
