/*
 * Maps a window type to a resource path and loads it through the resource manager, returning the
 * loaded object, or null when the type loads nothing.
 */
using UnityEngine;

public class UIWindowMgr : SingleClass<UIWindowMgr>
{
    /// <summary>
    /// which only affects BgOrnamental and LoginBottom; every other type ignores it.
    /// </summary>
    public GameObject LoadWindow(WindowType type, int which = 0)
    {
        GameObject window = null;
        switch (type)
        {
            case WindowType.LoginBg:
                // LoginBg and BgOrnamental load as non-UI resources; the rest come from the UI
                // windows resources.
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "SpriteBg", string.Empty);
                break;
            case WindowType.BgOrnamental:
                // The path is the enum name plus which, e.g. which 2 gives BgOrnamental2.
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, type.ToString() + which.ToString(), string.Empty);
                break;
            case WindowType.LoginPanel:
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Login/Panel_Login", string.Empty);
                break;
            case WindowType.LoginBottom:
                // E.g. which 1 loads Login/LoginBottom/Bottom1.
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Login/LoginBottom/Bottom" + which.ToString(), string.Empty);
                break;
            // AD, like any unlisted type, loads nothing and returns null.
            case WindowType.AD:
                break;
            case WindowType.Over:
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Over/OverContainerCenter", string.Empty);
                break;
            case WindowType.OverStar:
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Over/SprStar", string.Empty);
                break;
            case WindowType.OverFailTimes:
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Over/LabelFaill", string.Empty);
                break;
            case WindowType.Countdown:
                window = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIWindows, "Over/SprDaoJiShiBg", string.Empty);
                break;
            default:
                break;
        }
        return window;
    }
}
