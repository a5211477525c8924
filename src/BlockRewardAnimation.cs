/*
 * Holds reward display references and, on start, plays the assigned animation only when the star
 * index is below 2.
 */
using UnityEngine;

public class BlockRewardAnimation : MonoBehaviour
{
    [SerializeField]
    Animation m_animation;
    [SerializeField]
    UISprite m_sprite;
    [SerializeField]
    UILabel m_label;
    [SerializeField]
    int m_starIndex;

    [ExecuteInEditMode]
    private void Start()
    {
        if (m_starIndex < 2)
        {
            m_animation.Play();
        }
    }

    private void Update()
    {
    }
}
