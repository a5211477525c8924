/*
 * The shop window of the home menu and of the results screen. Awake publishes the instance and
 * hides the window, so a screen can call Show once just to bring the singleton to life without
 * opening the shop. The exit button, hooked in Awake, and the back key both leave through
 * OnExitButtonDelegate, which hands the closing to the screen that opened the shop so that it puts
 * back the objects it moved aside.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    public static ShopPanel Instance;

    [SerializeField]
    GameObject m_exitBtn;

    private void Awake()
    {
        Instance = this;
        UIEventListener.Get(m_exitBtn).onClick = OnExitButtonClick;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnExitButtonClick(GameObject go)
    {
        OnExitButtonDelegate();
    }

    /// <summary>
    /// The home menu is gone in the fight scene, so a live home menu means the shop was opened
    /// there; otherwise it was opened over the results.
    /// </summary>
    public void OnExitButtonDelegate()
    {
        if (UIRootHomeCtrlSelf.Instance != null)
        {
            UIRootHomeCtrlSelf.Instance.HideShop();
        }
        else
        {
            UIRootOverCtrl.Instance.HideShop();
        }
    }
}
