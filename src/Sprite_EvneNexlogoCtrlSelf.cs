/*
 * Runs the start-up screen. It loads the Home scene in the background with activation held back
 * and starts the background decorations moving. Once the load is ready and IsOverChuLiDate is
 * true, it opens the login panel once and hands it the load, so the panel's Go button can activate
 * the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Sprite_EvneNexlogoCtrlSelf : MonoBehaviour
{
    [SerializeField]
    private Transform LoginPanelParent;

    private SpriteBgCtrlSelf mSpriteBgCtrlSelf;

    private bool IsOverAnimator;
    public bool IsOverChuLiDate;
    private bool IsWaitLoginBack = true;
    private bool Is_LoadingSceneOk = true;
    public GameObject LoginPanleGameObject;
    private AsyncOperation m_AsyncOperation;
    private bool isongui=false;
    private void Start()
    {
        event1();
        event0();
    }
    void Update()
    {
        // The flags are cleared so the panel is created only once; IsOverChuLiDate is never set
        // true in this class.
        if (IsOverAnimator  && IsOverChuLiDate && Is_LoadingSceneOk)
        {
            IsOverAnimator = false;
            IsOverChuLiDate = false;
            LoadPanel_Login();
        }
        if (!Is_LoadingSceneOk)
        {
            // Unity's progress stops at 0.9 while allowSceneActivation is false, so that value
            // marks the load as ready.
            if (m_AsyncOperation.progress == 0.9f)
            {
                Is_LoadingSceneOk = true;
            }
        }

    }
    public void event0()
    {
        IsOverAnimator = true;
        StartCoroutine(loadOrnamental());
    }
    public void event1()
    {
        SingleClass<UserDataInit>.Instance.Init(0);
        // StartCoroutine runs LoadingScene up to its yield at once, so Is_LoadingSceneOk is
        // already false when Update first runs.
        StartCoroutine(LoadingScene());
    }
    IEnumerator LoadingScene()
    {
        string strSceneName = "Scene_" + SceneType.Home.ToString();

        m_AsyncOperation = SceneManager.LoadSceneAsync(strSceneName);
        m_AsyncOperation.allowSceneActivation = false;
        Is_LoadingSceneOk = false;
        yield return m_AsyncOperation;
    }
    public void LoadPanel_Login()
    {
        UnityEngine.GameObject mWindow = SingleClass<UIWindowMgr>.Instance.LoadWindow(WindowType.LoginPanel,0);
        mWindow.transform.parent = LoginPanelParent;
        mWindow.transform.localScale = new Vector3(1f,1f,1f);
        mWindow.GetComponent<Panel_LoginCtrlSelf>().m_AsyncOperation = m_AsyncOperation;
    }
    IEnumerator loadOrnamental()
    {
        GameObject SpriteBg = GameObject.Find("SpriteBg");
        mSpriteBgCtrlSelf=SpriteBg.GetComponent<SpriteBgCtrlSelf>();
        yield return new WaitForSeconds(0.01f);
        mSpriteBgCtrlSelf.StartMoveOml();
    }

}
