/*
 * Keeps a singleton reference and offers one static call that opens the third-party SDK's screen.
 */
using UnityEngine;

/// <summary>
/// Feature: 显示KT
/// </summary>
public class KTManager : MonoBehaviour
{
    public static KTManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public static void ShowKT()
    {
        KTPlay.Show();
    }
}
