/*
 * The message popup, instantiated from UIPrefab/UIWindows/Home/WinPopup by whoever needs it.
 * Init writes the content into DefaultTip and, when given, the OK button's text; defaultWin shows
 * the OK button alone, TwoOption adds the cancel button. Each button runs its action, if any, and
 * destroys the popup.
 */
using System;
using UnityEngine;

public class WinPopup : MonoBehaviour
{
    public enum WinType
    {
        defaultWin,
        TwoOption
    }

    /// <summary>
    /// Public so a caller can restyle the content label before Init.
    /// </summary>
    public UILabel DefaultTip;
    [SerializeField]
    GameObject m_okBtn;
    [SerializeField]
    UILabel m_okLabel;
    [SerializeField]
    GameObject m_cancelBtn;

    private Action m_okAction;
    private Action m_cancelAction;

    public void Init(string content, string okText, WinType type, Action okAction = null, Action cancelAction = null)
    {
        DefaultTip.text = content;
        // A null okText keeps the label the view gives the button.
        if (okText != null)
        {
            m_okLabel.text = okText;
        }
        m_cancelBtn.SetActive(type == WinType.TwoOption);
        m_okAction = okAction;
        m_cancelAction = cancelAction;
        UIEventListener.Get(m_okBtn).onClick = OnOk;
        UIEventListener.Get(m_cancelBtn).onClick = OnCancel;
    }

    private void OnOk(GameObject go)
    {
        if (m_okAction != null)
        {
            m_okAction();
        }
        Destroy(gameObject);
    }

    private void OnCancel(GameObject go)
    {
        if (m_cancelAction != null)
        {
            m_cancelAction();
        }
        Destroy(gameObject);
    }
}
