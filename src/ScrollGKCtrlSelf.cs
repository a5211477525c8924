/*
 * Builds the home screen's column of level buttons one at a time, then keeps their pictures
 * flickering. Each button is created at HomeScrollViewItemPosY, tweened down to its slot in
 * ButtonJianGeList over its time in ButtonDownTimeList, then squashed and restored by a scale
 * tween. The end of that tween raises GKNumFlag and starts the next button, so one button animates
 * at a time. After all GKNum buttons land, stars are added and a repeating pass swaps each sprite
 * between its _1 and _2 frames. Lists are indexed by 0-based button position, and sprite names use
 * 1-based level numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class ScrollGKCtrlSelf : UIWindowBase
{
    private int GKNum = SingleClass<GameInit>.Instance.GKNum;//主界面关卡数量
    /// <summary>
    /// Per button, which frame (1 or 2) is shown now; every button starts at 1.
    /// </summary>
    private List<int> changeTimesList = new List<int> { };//暂存每个关卡图片的变换次数
    private UIAtlas traceAtlas;
    /// <summary>
    /// Index of the button now being created and animated; it equals GKNum once the last scale
    /// tween ends.
    /// </summary>
    private int GKNumFlag = 0;
    private ArrayList GKButtonTransform = new ArrayList();//关卡按钮容器
    private List<Vector3> ButtonJianGeList = new List<Vector3>();
    private List<float> ButtonDownTimeList = new List<float>();
    private List<float> ButtonChangeTimeList = new List<float>();
    private int GKImageW;
    private int GKImageH;
    private List<int> GkStartNum = new List<int> { };
    private int startImageW;
    private int startImageH;
    private int startJianGe = 5;
    protected override void OnStart()
    {
        base.OnStart();
        // Star counts must be loaded before createGKStart runs, and the sprite sizes before
        // CreateGkButtonLastPosAndDownTime, which uses GKImageH for spacing.
        GetGkStartNum();
        traceAtlas = Resources.Load("UIPrefab/UIAtlas/HomeAtlas", typeof(UIAtlas)) as UIAtlas;
        GKImageW = traceAtlas.GetSprite("level2_1").width;
        GKImageH = traceAtlas.GetSprite("level2_1").height;
        startImageW = traceAtlas.GetSprite("star_1").width;
        startImageH = traceAtlas.GetSprite("star_1").height;
        CreateGkButtonLastPosAndDownTime();
        StartCoroutine(Go());
    }
    protected override void OnBtnClick(GameObject go)
    {
        switch (go.name)
        {
            case "BtnHome":
                SingleClass<SceneMgr>.Instance.ToScene(SceneType.Login);
                break;
            case "BtnRank":
                GoRank();
                break;
            case "BtnShare":
                GoShare();
                break;
            case "BtnMusic":
                ChangeMusic();
                break;
            case "Level1_1":
                break;
            default:
                break;
        }
    }
    private void ChangeMusic()
    {
    }
    private void GoShare()
    {
        Application.OpenURL("https://itunes.apple.com/cn/app/mexingjianzhugong/id1264504603?mt=8");
    }

    private void GoRank()
    {
        Yodo1SDKManager.OpenRank();
    }
    private void GetGkStartNum()
    {
        for (int i = 0; i < GKDataManager.Instance.GkDatasList.Count; i++)
        {
            GkStartNum.Add(GKDataManager.Instance.GkDatasList[i].m_startNum);
            Debug.Log("i" + i + " startNum :  " + GKDataManager.Instance.GkDatasList[i].m_startNum);
        }
    }
    private IEnumerator Go()
    {
        yield return new WaitForSeconds(0.1f);
        GoCreateGKButton();
    }
    private void CreateGkButtonLastPosAndDownTime()
    {
        // Slot heights grow by spacing plus image height per step, and fall times scale with fall
        // distance, so every button drops at the first one's speed. Example: spacing 20, height
        // 100, start Y 500 and first time 1 s put slot 0 at -189 (distance 689) and slot 1 at -69
        // (distance 569), so slot 1 takes 1 × 569 / 689 ≈ 0.83 s.
        float posStart = SingleClass<GameInit>.Instance.HomeScrollViewItemPosY;
        for (int i = 0; i < GKNum; i++)
        {
            int Jange = i * SingleClass<GameInit>.Instance.HomeScrollViewItemJanGe + (i * GKImageH);
            Vector3 pos = new Vector3(0, Jange - 189, 0);
            ButtonJianGeList.Add(pos);
            if (i == 0)
            {
                ButtonDownTimeList.Add(SingleClass<GameInit>.Instance.HomeScrollViewItemDownTime);
            }
            else
            {
                float DowmTime = ButtonDownTimeList[0] * (posStart - pos.y) / (posStart - ButtonJianGeList[0].y);
                ButtonDownTimeList.Add(DowmTime);
            }
            changeTimesList.Add(1);
        }
    }
    #region 创建最初物件
    private void GoCreateGKButton()
    {
        // CreateButton appends to GKButtonTransform, so the new button's index equals GKNumFlag,
        // while its sprite name uses GKNumFlag + 1.
        CreateButton(GKNumFlag + 1);
        MoveButton(GKNumFlag);
    }
    private void MoveButton(int whichButton)
    {
        // Each button gets one TweenPosition, and its onFinished hands over to the scale step for
        // the same GKNumFlag.
        Transform button = GKButtonTransform[whichButton] as Transform; ;
        TweenPosition tp = button.gameObject.AddComponent<TweenPosition>();
        EventDelegate.Add(tp.onFinished, new EventDelegate.Callback(PosintionOnFinished));
        tp.from = button.localPosition;
        tp.to=ButtonJianGeList[whichButton];
        tp.style=UITweener.Style.Once;
        tp.duration =ButtonDownTimeList[whichButton];
        tp.Play(true);
    }
    private void PosintionOnFinished()
    {
        ScaleButton(GKNumFlag);
    }

    private void ScaleButton(int whichButton)
    {
        Transform button = GKButtonTransform[whichButton] as Transform;
        TweenScale mTweenScale = button.gameObject.AddComponent<TweenScale>();
        EventDelegate.Add(mTweenScale.onFinished, new EventDelegate.Callback(ScaleOnFinished));
        mTweenScale.from = button.localScale;
        // PingPongOnce runs to this scale and back once, so the button squashes and returns to its
        // starting scale before onFinished fires.
        mTweenScale.to = new Vector3(1f, 0.5f, 15f);
        mTweenScale.duration = SingleClass<GameInit>.Instance.HomeScrollViewItemScaleTime;
        mTweenScale.style = UITweener.Style.PingPongOnce;
        mTweenScale.Play(true);
    }
    private void ScaleOnFinished()
    {
        // Moves on to the next button; after the last one, the flickering, the stars and the
        // button listeners are started, in that order.
        GKNumFlag++;
        if (GKNumFlag < GKNum)
        {
            GoCreateGKButton();
        }
        else
        {
            GoChange();
            createGKStart();
            addButtonListener();
        }
    }
    /// <summary>
    /// 创建物件
    /// </summary>
    private void CreateButton(int whichGK)
    {
        GameObject Background = new GameObject("Background");
        Background.layer = 5;
        Background.AddComponent<UISprite>();
        
        string spriteName = "level" + whichGK.ToString() + "_1";
        GameObject Gameobject = new GameObject(spriteName);
        Gameobject.layer = 5;
        Gameobject.AddComponent<BoxCollider>();
        Gameobject.AddComponent<UIButton>();
        Gameobject.AddComponent<UIDragScrollView>();

        Background.GetComponent<UISprite>().atlas = traceAtlas;
        Background.GetComponent<UISprite>().spriteName = spriteName;
        // The bottom pivot makes the sprite extend upward from the button's origin, which is why
        // the collider below is centered half a height up.
        Background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
        Background.GetComponent<UISprite>().type = UIBasicSprite.Type.Sliced;
        Background.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        Background.GetComponent<UISprite>().centerType = UIBasicSprite.AdvancedType.Sliced;
        Background.GetComponent<UISprite>().width = GKImageW;
        Background.GetComponent<UISprite>().height = GKImageH;

        // Example: a 200×100 image gives a 200×100 box centered at y 50, covering the sprite from
        // y 0 to 100.
        Gameobject.GetComponent<BoxCollider>().size = new Vector3(GKImageW, GKImageH, 1f);
        Gameobject.GetComponent<BoxCollider>().center = new Vector3(0, GKImageH / 2, 0f);
        

        Gameobject.transform.parent = gameObject.transform;
        // Every button starts at the common drop height, and MoveButton tweens it down to its
        // slot.
        Gameobject.transform.localPosition = new Vector3(0f, SingleClass<GameInit>.Instance.HomeScrollViewItemPosY, 0f);
        Gameobject.transform.localRotation = Quaternion.identity;
        Gameobject.transform.localScale = new Vector3(1f, 1f, 1f);

        Background.transform.parent = Gameobject.transform;
        Background.transform.localPosition = new Vector3(0f, 0f, 0f);
        Background.transform.localRotation = Quaternion.identity;
        Background.transform.localScale = new Vector3(1f, 1f, 1f);

        // UIButton's hover and press effects are applied to the background sprite, not to the
        // collider object.
        Gameobject.GetComponent<UIButton>().tweenTarget = Background;
        GKButtonTransform.Add(Gameobject.transform);
    }
    private void createGKStart()
    {
        // GkStartNum needs an entry for each button. Each button gets HomeScrollViewItemStartNum
        // stars: the first GkStartNum[i] are star_1 and the rest star_2, so 3 stars with a count
        // of 2 give star_1, star_1, star_2.
        for (int i = 0; i < GKButtonTransform.Count; i++)
        {
            string spriteName;
            Transform button = GKButtonTransform[i] as Transform; 
            for(int j=0;j<SingleClass<GameInit>.Instance.HomeScrollViewItemStartNum;j++)
            {
                if (j < GkStartNum[i])
                {
                    spriteName = "star_1";
                }
                else
                {
                    spriteName = "star_2";
                }
                // Depth int.MaxValue places the stars above the button sprite. A 40-wide star puts
                // them at offsets 0, 45 and 90 from HomeScrollViewItemStartPosInitX, at 0.6 scale.
                UISprite sps = NGUITools.AddSprite(button.gameObject, traceAtlas, spriteName, int.MaxValue);  //添加Sprite
                sps.transform.localPosition = new Vector3(SingleClass<GameInit>.Instance.HomeScrollViewItemStartPosInitX + j * (startImageW + startJianGe), SingleClass<GameInit>.Instance.HomeScrollViewItemStartPosY, 0);  //设置位置
                sps.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            }
        }
    }
    private void RandomChangeTime()
    {
        // Each pass draws new times for every button.
        ButtonChangeTimeList.Clear();
        for (int i = 0; i < GKNum; i++)
        {
            // Each button's wait before its swap is drawn between the configured min and max.
            float changeTime = UnityEngine.Random.Range(SingleClass<GameInit>.Instance.HomeScrollViewItemChangeTimeMin, SingleClass<GameInit>.Instance.HomeScrollViewItemChangeTimeMax);
            ButtonChangeTimeList.Add(changeTime);
        }
    }
    private void GoChange()
    {
        // A new ChangeButton pass starts every second whether or not the last one has finished, so
        // passes can overlap; each new pass redraws the shared ButtonChangeTimeList that running
        // passes read.
        InvokeRepeating("GoChangeButton", 0f, 1f);
    }
    /// <summary>
    /// 切换所有关卡图片
    /// </summary>
    private void GoChangeButton()
    {
        StartCoroutine(ChangeButton());
    }
    private IEnumerator ChangeButton()
    {
        //随机更换所需时间
        RandomChangeTime();
        // Buttons swap one after another, each after its own wait, so one pass lasts the sum of
        // the waits.
        for (int i = 0 ;i< GKButtonTransform.Count;i++)
        {
            yield return new WaitForSeconds(ButtonChangeTimeList[i]);//判断关卡是否更换
            Transform button = GKButtonTransform[i] as Transform;   
            // Toggles between frames 1 and 2: button 0 showing frame 1 gets sprite level1_2, and
            // its stored frame becomes 2.
            int now_changeTImes = changeTimesList[i] == 1 ? 2 : 1;
            button.Find("Background").gameObject.GetComponent<UISprite>().spriteName = "level" + (i + 1).ToString() + "_" + now_changeTImes.ToString();
            changeTimesList[i] = changeTimesList[i] == 1 ? 2 : 1;
        }
    }
    #endregion
}
