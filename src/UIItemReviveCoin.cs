/*
 * Shows revive coins as a row of slot widgets created once in Awake, m_maxReviveCoinCount of them
 * under the grid. MaxUnlockCoin sets how many slots are unlocked and GameDataManager.Coins sets
 * how many are filled. ChangeCoinState redraws the row from those two values after each change.
 * UseCoin takes a coin from the right-most slot that is owned and unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Function: 复活币管理类
/// </summary>
public class UIItemReviveCoin : MonoBehaviour
{
    public static UIItemReviveCoin Instance;
    public GameObject m_ReviveCoinPrefab;       //复活币预制物
    public UIGrid m_grid;

    private int m_maxReviveCoinCount = 2;       //最大复活币收集量
    public int MaxReviveCoinCount
    {
        get { return m_maxReviveCoinCount; }
    }

    private List<UIReviveCoinState> m_reviveCoinList = new List<UIReviveCoinState>();

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < m_maxReviveCoinCount; i++)
        {
            var go = Instantiate(m_ReviveCoinPrefab);
            go.transform.SetParent(m_grid.transform, false);
            m_reviveCoinList.Add(go.GetComponent<UIReviveCoinState>());
        }

        m_grid.repositionNow = true;
        ChangeCoinState();
    }


    public void AddCoin()
    {
        // Tops coins up to the unlocked count. With 2 unlocked and 0 held it adds 2; if coins are
        // already at or above that count, nothing changes.
        int coins = GameDataManager.MaxUnlockCoin - GameDataManager.Coins;
        if (coins > 0)
        {
            GameDataManager.AddCoins(coins);
            ChangeCoinState();
        }
    }

    /// <summary>
    /// Functin -- 增加复活币
    /// </summary>
    /// <param name="_coins"></param>
    public void AddCoin(int _coins)
    {
        // Rejects an addition that would go past either the slot count or the unlocked count.
        // Example: 1 held and 1 unlocked, adding 1 gives 2, which is more than 1, so nothing is
        // added.
        if (GameDataManager.Coins + _coins > m_maxReviveCoinCount || GameDataManager.Coins + _coins > GameDataManager.MaxUnlockCoin)
        {
            Debug.LogError("复活币已满： " + GameDataManager.Coins);
            return;
        }
        GameDataManager.AddCoins(_coins);
        ChangeCoinState();
    }

    /// <summary>
    /// Function -- 修改复活币状态
    /// </summary>
    private void ChangeCoinState()
    {
        // With no unlocked slots, the whole row is hidden.
        if (GameDataManager.MaxUnlockCoin <= 0)
        {
            m_grid.gameObject.SetActive(false);
            return;
        }

        if (!m_grid.gameObject.activeSelf)
        {
            m_grid.gameObject.SetActive(true);
        }

        int index = 0;
        int lockIndex = 0;
        for (int i = 0; i < m_reviveCoinList.Count; i++)
        {
            // The first MaxUnlockCoin slots are unlocked, and nothing here locks a slot again. The
            // first Coins slots are marked owned, counting from the left. Example: with 2 unlocked
            // and 1 coin, both slots are unlocked and only the first is owned.
            if (lockIndex < GameDataManager.MaxUnlockCoin)
            {
                lockIndex++;
                if (m_reviveCoinList[i].IsLock)
                {
                    m_reviveCoinList[i].RefreshLockState(false);
                }
            }
            m_reviveCoinList[i].RefreshOwnState(false);
            if (index < GameDataManager.Coins)
            {
                m_reviveCoinList[i].RefreshOwnState(true);
                index++;
            }
        }
    }

    /// <summary>
    /// Function -- 消耗复活币
    /// </summary>
    /// <returns></returns>
    public bool UseCoin()
    {
        if (GameDataManager.Coins <= 0)
        {
            return false;
        }

        // Scans from the last slot backwards, so the right-most owned, unlocked slot is spent
        // first. If no slot qualifies, it returns false even when Coins is positive.
        for (int i = m_reviveCoinList.Count; i > 0; i--)
        {
            if (m_reviveCoinList[i - 1].IsOwn)
            {
                if (!m_reviveCoinList[i - 1].IsLock)
                {
                    m_reviveCoinList[i - 1].RefreshOwnState(false);
                    GameDataManager.RemoveCoins(1);
                    return true;
                }
            }
        }

        return false;
    }
}
