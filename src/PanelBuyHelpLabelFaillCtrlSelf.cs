/*
 * Shows on this label the number FaillTimesDataManager returns for id 0, set at first start and
 * again on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelBuyHelpLabelFaillCtrlSelf : MonoBehaviour
{

    void Start()
    {
        gameObject.GetComponent<UILabel>().text = FaillTimesDataManager.Instance.getoTimesByGkId(0).ToString();
    }
    void OnEnable()
    {
        gameObject.GetComponent<UILabel>().text = FaillTimesDataManager.Instance.getoTimesByGkId(0).ToString();
    }
}
