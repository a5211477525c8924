/*
 * The loading cover shown while a purchase waits for its answer. Awake publishes the instance and
 * hides the cover, so a screen can call Show once just to bring the singleton to life; the shop
 * item shows it before a purchase and the purchase callbacks hide it.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;

    private void Awake()
    {
        Instance = this;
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
}
