/*
 * Exposes a static instance that swaps the level UI for the shop, stashing and restoring object
 * positions, label text and button state around showing and hiding the shop panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRootOverCtrl : MonoBehaviour
{
    public static UIRootOverCtrl Instance;

    public List<GameObject> m_showShopHideObj;
    public UILabel m_showShopHideLabel;
    public GameObject m_showShopHideBtn;

    private List<Vector3> m_beforeHideState;
    private string beforeHideLabel;

    public ShopPanel m_shopPanel;
    public LoadingPanel m_loadingPanel;

    /// <summary>
    /// Shows the shop and loading panels once if their static instances are not yet set.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        if (ShopPanel.Instance == null)
        {
            m_shopPanel.Show();
        }
        if (LoadingPanel.Instance == null)
        {
            m_loadingPanel.Show();
        }
    }

    /// <summary>
    /// Moves each object 10000 units along x rather than deactivating it, saving the original
    /// positions in list order.
    /// </summary>
    public void HideLevelsUIForShop()
    {
        m_beforeHideState = new List<Vector3>();
        for (int i = 0; i < m_showShopHideObj.Count; ++i)
        {
            m_beforeHideState.Add(m_showShopHideObj[i].transform.localPosition);
            Vector3 pos = m_showShopHideObj[i].transform.localPosition;
            pos.x = pos.x + 10000;
            m_showShopHideObj[i].transform.localPosition = pos;
        }
        beforeHideLabel = m_showShopHideLabel.text;
        m_showShopHideLabel.text = string.Empty;
        m_showShopHideBtn.SetActive(false);
    }

    /// <summary>
    /// Needs a prior HideLevelsUIForShop and an unchanged object list, since positions are restored
    /// by index.
    /// </summary>
    public void ShowLevelsUIAfterShop()
    {
        for (int i = 0; i < m_showShopHideObj.Count; ++i)
        {
            m_showShopHideObj[i].transform.localPosition = m_beforeHideState[i];
        }
        m_showShopHideLabel.text = beforeHideLabel;
        m_showShopHideBtn.SetActive(true);
    }

    public void ShowShop()
    {
        HideLevelsUIForShop();
        m_shopPanel.Show();
    }

    public void HideShop()
    {
        m_shopPanel.Hide();
        ShowLevelsUIAfterShop();
    }
}
