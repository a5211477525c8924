/*
 * Sets up the login screen: the first load in a process builds its background and UI, later loads
 * reactivate it, and Start ensures a GameManager exists.
 */
using UnityEngine;
using DG.Tweening;

public class LoginScene : MonoBehaviour
{
    public GameObject gameManager;
    /// <summary>
    /// Static, so it survives scene reloads within the process.
    /// </summary>
    static bool isHave = false;
    void Awake()
    {
        if (!isHave)
        {
            SingleClass<GameInit>.Instance.setBgRandomNum();
            // E.g. a 1920-pixel screen gives 9.6.
            SingleClass<GameInit>.Instance.CurrCamareSize = Screen.height / 2f / 100f;
            SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.LoginBg);
            SingleClass<UISceneMgr>.Instance.LoadScene(UISceneType.Login);
            isHave = true;
        }
        else
        {
            SingleClass<GameInit>.Instance.UIRoot_Login.SetActive(true);
            GameObject.Find("Panel_Login").GetComponent<Animator>().Play("But_GoAnimation");
        }
    }
    void Start()
    {
        if (GameManager.Instance == null)
        {
            GameObject manager = GameObject.Instantiate(gameManager);
            manager.transform.parent = transform.parent;
            manager.name = "GameManager";
        }
    }
}
