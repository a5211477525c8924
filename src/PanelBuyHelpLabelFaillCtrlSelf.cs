using UnityEngine;
using UnityEngine.UI;
public class PanelBuyHelpLabelFaillCtrlSelf : MonoBehaviour
{

    void Start()
    {
        // Both Start and OnEnable refresh the label, so the count is current on first show and on
        // each re-enable.
        int num = FaillTimesDataManager.Instance.getoTimesByGkId(0);
        gameObject.GetComponent<UILabel>().text = num.ToString();
    }
    void OnEnable()
    {
        int num = FaillTimesDataManager.Instance.getoTimesByGkId(0);
        gameObject.GetComponent<UILabel>().text = num.ToString();
    }
}
