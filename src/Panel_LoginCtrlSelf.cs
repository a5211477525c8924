/*
 * Runs the login window: on start it plays its intro animation and loads the bottom strip under
 * the ContainerBottom object. Pressing But_Go requests product info, sends a click event while the
 * static flag allows it, releases the held-back scene load and asks the scene manager for the Home
 * scene. m_AsyncOperation must be assigned before the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Panel_LoginCtrlSelf : UIWindowBase
{
    private Transform BottomParent;
    private Animator mAnimator;
    public AsyncOperation m_AsyncOperation;
    protected override void OnStart()
    {
        mAnimator = this.gameObject.GetComponent<Animator>();
        mAnimator.Play("PanelLoginAnimation");
        BottomParent = GameObject.Find("ContainerBottom").transform;
        LoadBottom();
    }
    protected override void OnBtnClick(GameObject go)
    {
        base.OnBtnClick(go);
        if (go.name == "But_Go")
        {
            OnButtonGo();
        }
    }

    private void OnButtonGo()
    {
        Yodo1SDKManager.Instance.RequestProductsInfo();
        // The static flag keeps click_go from being sent again while it stays true.
        if (!EventAnalyticsManager.isStatisticsClickGoBtn)
        {
            EventAnalyticsManager.isStatisticsClickGoBtn = true;
            Yodo1SDKManager.Instance.AnalyticsData("click_go", "1");
        }
        // Lets the preloaded home scene activate; the operation is handed in by
        // Sprite_EvneNexlogoCtrlSelf, and leaving it null makes this line throw.
        m_AsyncOperation.allowSceneActivation = true;
        SingleClass<SceneMgr>.Instance.ToScene(SceneType.Home);
    }
    private void LoadBottom()
    {
        int BgRandomNum = SingleClass<GameInit>.Instance.getBgRandomNum();
        UnityEngine.GameObject mWindow = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.LoginBottom, BgRandomNum);
        mWindow.GetComponent<Animator>().Play("BottomAnimation");
        // The strip is parented first and then has its scale and position reset, so it sits at the
        // container's origin at unit scale whatever its loaded transform was.
        mWindow.transform.parent = BottomParent;
        mWindow.transform.localScale = new Vector3(1f, 1f, 1f);
        mWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

}
