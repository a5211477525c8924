/*
 * Shows a reward count as text on its assigned label.
 */
using UnityEngine;

public class RewardBlock : MonoBehaviour
{
    [SerializeField]
    UILabel m_countLabel;

    public void SetCount(int a_count)
    {
        m_countLabel.text = a_count.ToString();
    }
}
