/*
 * Shows one revive-coin slot as an owned coin icon and a lock icon. Each slot starts locked and
 * unowned. RefreshLockState and RefreshOwnState set the flags and their icons independently.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIReviveCoinState : MonoBehaviour
{
    public GameObject m_coinIcon;
    public GameObject m_lockIcon;

    private bool isOwn;
    private bool isLock;

    public bool IsOwn
    {
        get
        {
            return isOwn;
        }
    }

    public bool IsLock
    {
        get
        {
            return isLock;
        }
    }

    private void Awake()
    {
        isOwn = false;
        isLock = true;
        m_coinIcon.SetActive(false);
        m_lockIcon.SetActive(true);
    }

    public void RefreshLockState(bool _isLock)
    {
        isLock = _isLock;
        m_lockIcon.SetActive(isLock);
    }

    public void RefreshOwnState(bool _isOwn)
    {
        isOwn = _isOwn;
        m_coinIcon.SetActive(isOwn);
    }

    private void OnClick()
    {
        // Only a locked slot clicked in Scene_Home opens the panel, in lock mode, where the sure
        // button just closes it.
        if (isLock)
        {
            if (SceneManager.GetActiveScene().name.Equals("Scene_Home"))
            {
                UIReviveCoinCtrl.Instance.ShowRevivePanel(false,true,null);
            }
        }

    }

}
