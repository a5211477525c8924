/*
 * Keeps references to the pause panel and the pause button widget. Each time this object is
 * enabled, it sets the button's bottom anchor offset from the device model: one value for the
 * listed models and another for all other devices. InputManager and PausePanel reach the panel and
 * the widget through Instance.
 */
using UnityEngine;

public class PauseButtonCtrl : MonoBehaviour
{
    public static PauseButtonCtrl Instance;
    public PausePanel pausePanel;
    public UIWidget ButtonWideget;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6") || SystemInfo.deviceModel.Contains("iPhone11,8")
            || SystemInfo.deviceModel.Contains("iPhone11,2") || SystemInfo.deviceModel.Contains("iPhone11,6") || SystemInfo.deviceModel.Contains("iPhone11,4"))
        {
            ButtonWideget.bottomAnchor.Set(1, 645);
        }
        else
        {
            ButtonWideget.bottomAnchor.Set(1, 751);
        }
    }
}
