/*
 * A buff icon with a label. The gacha's item shows the prize just won (icon and amount) and flies
 * to the top bar with MoveAnimation. The top bar's item shows the saved buff: CalculateBuff turns
 * it on while a score or life buff lasts and its label then counts the time left as mm:ss, hiding
 * the item when the time is up. ScoreBuffUseAnimation sends a copy with the added score from the
 * top bar to a point on the results window.
 */
using System;
using System.Collections;
using UnityEngine;

public class Buff_Item : MonoBehaviour
{
    [SerializeField]
    UISprite m_icon;
    [SerializeField]
    UILabel m_label;
    [SerializeField]
    float m_moveTime = 0.5f;

    private BuffType m_type;
    /// <summary>
    /// Set only on the top bar's item, whose label counts the time left.
    /// </summary>
    private bool m_isTimer;

    /// <summary>
    /// Shows the buff's icon and amount.
    /// </summary>
    public void SetBuff(BuffType type, int amount)
    {
        m_type = type;
        switch (type)
        {
            case BuffType.SCORE: m_icon.spriteName = "buff_score"; break;
            case BuffType.RELIVE: m_icon.spriteName = "buff_relive"; break;
            case BuffType.CURRENCY: m_icon.spriteName = "buff_currency"; break;
        }
        m_label.text = "+" + amount;
    }

    /// <summary>
    /// The saved buff decides what shows, so the argument, the buff just applied or the last one
    /// (null after a launch), only has to ask for the redraw.
    /// </summary>
    public void CalculateBuff(BuffBase buff)
    {
        if (BuffBase.IsScoreBuffActive() || BuffBase.IsLifeBuffActive())
        {
            SetBuff(GameDataManager.ActiveBuffType, (int)GameDataManager.ActiveBuffValue);
            m_isTimer = true;
            gameObject.SetActive(true);
            ShowTimeLeft();
        }
        else
        {
            m_isTimer = false;
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (m_isTimer)
        {
            ShowTimeLeft();
        }
    }

    private void ShowTimeLeft()
    {
        TimeSpan left = GameDataManager.BuffExpirationTime - DateTime.Now;
        if (left.TotalSeconds <= 0)
        {
            m_isTimer = false;
            gameObject.SetActive(false);
            return;
        }
        m_label.text = string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }

    /// <summary>
    /// Flies the item to the top bar: gold to the gold counter, other buffs to the buff item.
    /// </summary>
    public void MoveAnimation()
    {
        Transform target = m_type == BuffType.CURRENCY ? UITopWeiget.Instance.currency.transform : UITopWeiget.Instance.buffItem.transform;
        StartCoroutine(Move(transform, target.position, m_moveTime, false));
    }

    /// <summary>
    /// A copy of this item, under parent and showing +value, moves from here to targetPos in
    /// duration seconds and is then destroyed.
    /// </summary>
    public void ScoreBuffUseAnimation(Vector3 targetPos, float duration, Transform parent, int value)
    {
        GameObject copyObj = NGUITools.AddChild(parent.gameObject, gameObject);
        copyObj.transform.position = transform.position;
        Buff_Item copy = copyObj.GetComponent<Buff_Item>();
        copy.m_isTimer = false;
        copy.m_label.text = "+" + value;
        copy.StartCoroutine(Move(copyObj.transform, targetPos, duration, true));
    }

    private IEnumerator Move(Transform tr, Vector3 targetPos, float duration, bool destroyAtEnd)
    {
        Vector3 startPos = tr.position;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            tr.position = startPos + (targetPos - startPos) * (t / duration);
            yield return null;
        }
        tr.position = targetPos;
        if (destroyAtEnd)
        {
            Destroy(tr.gameObject);
        }
    }
}
