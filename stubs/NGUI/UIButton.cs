// Stand-in for NGUI's input side: UICamera (delivers a click as the OnClick message; Raycast tells
// whether a click is landing on the UI), UIButton (runs its onClick EventDelegates, isEnabled,
// normal/pressed/disabled sprite names shown on its tweenTarget's UISprite), UIEventListener
// (onClick callback) and UIDragScrollView.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static int sClickFrame = -1;

    // True while a click delivered this frame is landing on the UI.
    public static bool Raycast(Vector3 inPos)
    {
        return sClickFrame == Time.frameCount;
    }

    // Called by the host for a click on go. A button whose isEnabled is false has its collider
    // off in NGUI, so the click does not land on it and nothing gets OnClick.
    internal static bool Deliver(GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        sClickFrame = Time.frameCount;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    public string pressedSprite;
    public string disabledSprite;
    [SerializeField] string mNormalSprite;
    [SerializeField] bool mIsEnabled = true;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; if (mIsEnabled) SetSprite(value); }
    }

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            SetSprite(value || string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite);
        }
    }

    void SetSprite(string sprite)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UISprite sp = go.GetComponent<UISprite>();
        if (sp != null && !string.IsNullOrEmpty(sprite)) sp.spriteName = sprite;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
