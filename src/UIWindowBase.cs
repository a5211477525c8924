/*
 * Base of the NGUI windows. Start hooks the window's buttons and then calls OnStart, which each
 * window overrides for its own set-up. addButtonListener points the click of every active UIButton
 * under the window at OnBtnClick; the listener is assigned, not added, so calling it again after
 * more buttons show up hooks the new ones without doubling the old. OnBtnClick plays the click
 * sound, and each window overrides it to act on the clicked button's name.
 */
using UnityEngine;

public class UIWindowBase : MonoBehaviour
{
    void Start()
    {
        // Hooked before OnStart, so a window whose OnStart skips base.OnStart still gets its clicks.
        addButtonListener();
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Only buttons active at the time of the call are hooked.
    /// </summary>
    protected void addButtonListener()
    {
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            UIEventListener.Get(buttons[i].gameObject).onClick = OnBtnClick;
        }
    }

    protected virtual void OnBtnClick(GameObject go)
    {
        SingleClass<MusicMgr>.Instance.AddClickMusic(go);
    }
}
