/*
 * Runs a round in which a white and a black figure stand on opposite sides and swap sides on each
 * click, while white and black pieces spawn above the view in pairs. OnStart calls Init, then
 * calls Go at once or after two seconds. Go schedules CreateGun with Invoke and CreateGun calls Go
 * again, so spawning repeats until isOver is set or TheOver cancels it. When both changed-position
 * flags are set, AddScore adds two points, tunes spawn delay, fall speed and piece width, and
 * shifts the stack down. FixedUpdate steps the swap movement and widens the fight camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FightCtrl_1 : FightBase
{
    /// <summary>
    /// Set from the sprite height of the last initial piece in InitOneGun; CreateOneRen uses it for
    /// the figures' start height and CheckRenPosY uses it for the downward shift.
    /// </summary>
    public float GunH;                          //　当前枪Ｙ轴　　　　添加完枪后，全系统使用
    /// <summary>
    /// Sprite width of the last initial piece; spawned pieces are rotated 90 degrees, so CreateGun
    /// adds half of it to the spawn height.
    /// </summary>
    float GunW;
    public GameObject WhiteRen;
    GameObject BlackRen;
    GameObject WhiteGun;                        //白枪
    GameObject BlackGun;                        //黑枪
    /// <summary>
    /// Grows by 2 together with Score on each scoring pair; ChangeGunDownTime reads it instead of
    /// Score when GKType is MGk.
    /// </summary>
    int SelfScore;    //自主掉落，用于开启关卡15 的 score.
    /// <summary>
    /// Delay handed to Invoke for the next CreateGun; Init sets it to 0.1, and Go and
    /// ChangeGunDownTime move it.
    /// </summary>
    float CreateGunTime = 0.1f;                 //　创建枪的时间　　　　　　　添加完枪后，全系统使用
    public float GunScaleXiShu = 0f;            //　x轴的缩放系数　　　　　   添加完枪后，全系统使用
    /// <summary>
    /// Starts at InitDownSpeed cast to int and is changed only in ChangeGunDownSpeed; other code
    /// can read it but not set it.
    /// </summary>
    public int GunDownSpeed { get; private set; }           //　掉落速度　　　　　　　　　　添加完枪后，全系统使用
    public bool isCanTouch = true;              //　是否可以点击鼠标　　　　   移动系统
    bool isGoMove = false;                      //　是否开始移动　　　　　　　移动系统
    /// <summary>
    /// Targets captured in MoveRen at click time; GoMove snaps both figures onto them once the
    /// white one is within one step.
    /// </summary>
    Vector3 WhiteRenGoMovePos;                  //　另外一边的角色坐标　　　  移动系统
    Vector3 BlackRenGoMovePos;                  //　另外一边的角色坐标　　　  移动系统
    /// <summary>
    /// Signed distance added to the figure's local x on each FixedUpdate while moving: 0.52 toward
    /// its new side.
    /// </summary>
    float WhiteRenGoMoveSpeed;                  //　角色移动速度　　　　　　  移动系统
    float BlackRenGoMoveSpeed;                  //　角色移动速度　　　　　　  移动系统
    /// <summary>
    /// AddScore acts only when both of these are true and clears both afterwards, so each time both
    /// are set yields one score step.
    /// </summary>
    public bool isWhiteGunChangedPos { get; set; }             //　判断白毛OK啦　　　　　　   检测系统
    public bool isBlackGunChangedPos { get; set; }             //  判断的毛OK啦　　　　　　     检测系统
    /// <summary>
    /// In MGk mode, CreateGun ends the spawn chain once willCreateTimes_jishu equals this value.
    /// </summary>
    public int WillcreateTimes = 0;             //　将要产生几次块　　　　　　 起到收尾作用，怕什么时候bug掉
    /// <summary>
    /// Counts CreateGun calls in MGk mode; OnClearGameScene and TheAgain lower it, which allows
    /// that many more spawns before the limit.
    /// </summary>
    public int willCreateTimes_jishu = 0;       //　已经产生的块次数　　　　　 起到收尾作用，怕什么时候bug掉
  
    /// <summary>
    /// When false, OnUpdate and FixedUpdate skip all work, freezing input, scoring, movement and
    /// zoom for this instance.
    /// </summary>
    public bool isCurrModol = true;             //　判断是否是在当前关卡   因为游戏系统，fightbase的start一直会刷新，导致后弹出的场景会影响前边弹出的场景。
    /// <summary>
    /// Zoom state: AddScore sets zoomStep while Score is at or below AllMoveDownScore and times
    /// scoring pairs above it; FarFightCamare spreads each zoomStep over the measured interval.
    /// </summary>
    float scoreInterval;                                    //　放大游戏镜头相关
    float lastScoreTime;                                   //　放大游戏镜头相关
    float scoreTime;                                   //　放大游戏镜头相关
    float zoomStep;                                    //　放大游戏镜头相关
  

    /// <summary>
    /// Any InFightType other than OneGo or DeleaGo leaves the round initialised but with nothing
    /// scheduled.
    /// </summary>
    protected override void OnStart()
    {
        Init();
        if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
        {
            Go(0);
        }
        else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
        {
            StartCoroutine(DeleaGo(0));
        }
    }

    /// <summary>
    /// Public entry that starts the same two-second delayed Go used by OnStart, with a chosen Go
    /// type.
    /// </summary>
    public void GoDeleaGo(int type)
    { 
        StartCoroutine(DeleaGo(type));
    }

    IEnumerator DeleaGo(int type)
    {
        yield return new WaitForSeconds(2f);
        Go(type);
    }
    /// <summary>
    /// Clicks are read only while isCanTouch is true; AddScore runs every frame but does nothing
    /// until both changed-position flags are set.
    /// </summary>
    protected override void OnUpdate()
    {
        if (isCurrModol&&!isOver)
        {
            if (isCanTouch)
            { 
                    MoveRen();
            }
            AddScore();   
        }
    }


    //关卡8、15 时用
    IEnumerator changeModol(int wchichFight)
    {
        // After half a second, sets isWillChangeNowType and calls GoChange on the FightCtrol's
        // current fightCtrl as FightCtrl_7 or FightCtrl_9; any other value does nothing.
        yield return new WaitForSeconds(0.5f);
        if(wchichFight==7)
        {
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).isWillChangeNowType = true;
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).GoChange();
        }
        else if(wchichFight==9)
        { 
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_9).isWillChangeNowType = true;
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_9).GoChange(); 
        }
    }


    /// <summary>
    /// Figure movement and camera zoom run here at the physics rate. FarFightCamare's 0.02 divisor
    /// matches Unity's default fixed timestep.
    /// </summary>
    void FixedUpdate()
    {
        if (isCurrModol)
        {
            if (isGoMove)
            {
                GoMove();
            }
            //放大游戏镜头空间
            if (!isOver)
            {
                if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
                {
                    // Both zoomStep and scoreInterval must be positive because FarFightCamare divides by
                    // scoreInterval; it stays zero until two scoring pairs land above the threshold.
                    if (zoomStep > 0 && scoreInterval > 0)  //为了处理 过快产生异常的时候
                        FarFightCamare();
                }
            }
        }
    }

    /// <summary>
    /// Invoke reads CreateGunTime before the branches below change it, so a reset there only
    /// affects the following spawn. While Score stays 0, every CreateGun calls Go(0) and the delay
    /// stays at CreateGunTimeInit. Type 2 keeps the current delay. Once isOver is set, nothing more
    /// is scheduled and the chain ends.
    /// </summary>
    public override void Go(int type = 0)
    {
        if (!isOver)
        {
            Invoke("CreateGun", CreateGunTime);
            if (type == 0)  //开始玩
            {
                if (Score == 0)  //重置游戏之后
                {
                    CreateGunTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;   //重设延时.
                }
            }
            else if (type == 1)  //连续玩，并且是前边没有数据，根据状态那么直接在运行。
            {
                CreateGunTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;   //重设延时.
            }
            else if (type == 2)   //校对数据之后，继续运行
            { 
            }
        }
    }

    /// <summary>
    /// NGk stops spawning here and shakes the camera. MGk only marks this round over and passes
    /// Over to the FightCtrol's fightCtrl. Other GKType values do nothing.
    /// </summary>
    public override void Over()
    {
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
            base.Over();
            TheOver();
            ShakeCamare();
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)//如果不是本身关卡，那么应该调用父类fightbase的over.
        {
            isOver = true;
            GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl.Over();
        }
    }

    public void TheOver()              //供其他关卡使用
    {
        // Removes every pending CreateGun Invoke, which breaks the Go/CreateGun chain.
        CancelInvoke("CreateGun");     //做关卡15中，15关卡中，做关卡的方法。
    }

    public override void OnClearGameScene()
    {
        base.OnClearGameScene();

        // Integer arithmetic: a clearCount of 6 subtracts 2, so 5 becomes 3. A clearCount of 0 or
        // 1 gives 0 - 1 = -1, which adds one; the next line floors the result at 0.
        willCreateTimes_jishu = willCreateTimes_jishu - (clearCount / 2 - 1);
        willCreateTimes_jishu = willCreateTimes_jishu > 0 ? willCreateTimes_jishu : 0;
    }

    /// <summary>
    /// With a_initData, Init rebuilds the initial stack and figures, and Go(0) only schedules the
    /// first spawn. So TheAgain(true) empties RootTransform before any new piece appears there.
    /// </summary>
    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);

        //这样做是为了用于处理，完成了某一关，做其他关卡时，有时会清理掉当前的，然后再用连续玩继续玩，
        //这样会因为时间的关系，使得异常情况出绝。

        if (a_initData)
        {
            Init();
            Go(0);      
        }
        TheAgain(a_initData);
    }

    /// <summary>
    /// A reset destroys every spawned piece under RootTransform. Continuing lowers the spawn count
    /// by one, restarts spawning, keeps state 0 pieces with IsContinue set, destroys state 1
    /// pieces, returns both figures to Nomal and reopens input.
    /// </summary>
    public void TheAgain(bool a_initData)       //供其他关卡使用
    {
        if (a_initData)                         //重置游戏
        {
            NGUITools.DestroyChildren(RootTransform);
        }
        else                                    //连续游戏
        {
            willCreateTimes_jishu = willCreateTimes_jishu - 1;
            Invoke("CreateGun", CreateGunTime);   
            // Destroy is deferred until the end of the frame, so childCount and the child indices
            // stay stable during this loop.
            for (int i = 0; i < RootTransform.childCount; i++)
            {
                if (RootTransform.GetChild(i).gameObject.GetComponent<GKoneGunMgr>().GunState == 0)
                    RootTransform.GetChild(i).gameObject.GetComponent<GKoneGunMgr>().IsContinue = true;
                else if (RootTransform.GetChild(i).gameObject.GetComponent<GKoneGunMgr>().GunState == 1)
                    Destroy(RootTransform.GetChild(i).gameObject);   //联系玩的时候需要清空　状态为1　的块．
            }
            WhiteRen.GetComponent<GKoneRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);
            BlackRen.GetComponent<GKoneRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);

            isOver = false;    //破壳级联使用isover.
            isCanTouch = true;
        }
    }

    /// <summary>
    /// The figures stand at -RenX and +RenX from the level data, symmetric about the stack's x of
    /// 0.
    /// </summary>
    protected override void InitRenPos()
    {
        //初始化角色Y坐标.
        //之所以把得到y坐标的语句放在最开始，因为当不是重置游戏的时候，需要先获取y，然后计算出角色的Y坐标，在此期间，产生的枪支不要算进去，
        LeftPosX = -theGkDate.TheGkDates[Datteid].RenX;
        RightPosX = theGkDate.TheGkDates[Datteid].RenX;
    }


    /// <summary>
    /// The base always gets type 0; Type here only decides whether the initial stack and both
    /// figures are built.
    /// </summary>
    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);     //破壳类型的关卡，以及 被调用的关卡

        GunScaleXiShu = 0;
        CreateGunTime = 0.1f;
        isWhiteGunChangedPos = false;
        isBlackGunChangedPos = false;
        InitRenPos();

        // The cast drops any fraction of InitDownSpeed, so 3.7 becomes 3.
        GunDownSpeed = (int)theGkDate.TheGkDates[Datteid].InitDownSpeed;

        willCreateTimes_jishu = 0;

        if (Type == 0)
        {
            InitOneGun();
            CreateOneRen();
        }

        isOver = false;
        isCanTouch = true;
    }

    //用于初始化角色之间的木块.
    void InitOneGun()
    { 
        // Builds GKoneGunNum static pieces at x 0, black at even indices and white at odd ones.
        // With 0 pieces nothing is built, and GunH and GunW keep their earlier values.
        string WhichPrefabName=string.Empty;
        for (int i = 0; i < SingleClass<GameInit>.Instance.GKoneGunNum; i++)
        {
            if (i % 2 == 0)
                WhichPrefabName = "GunBlack";
            else
                WhichPrefabName = "GunWhite";
            GameObject createGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, WhichPrefabName, "GK" + gkid.ToString());

            // State 1 marks these as stack pieces, and removing the Rigidbody2D keeps them out of
            // 2D physics.
            createGun.GetComponent<GKoneGunMgr>().GunState = 1;
            createGun.GetComponent<GKoneGunMgr>().isJieHold = false;
            Destroy(createGun.GetComponent<Rigidbody2D>());
            createGun.transform.parent = ParentTransform;
            GunH = createGun.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            GunW = createGun.GetComponent<SpriteRenderer>().sprite.bounds.size.x;


            // Each piece sits on the one below. With GunH 1 the centres are 0.5, 1.5 and 2.5, so
            // the stack top is GKoneGunNum * GunH.
            createGun.transform.localPosition = new Vector3(0, (GunH / 2 + i * GunH), 0);
            // Width is randomised per piece between GKoneGunScaleXmin and GKoneGunScaleXmax; the
            // float Random.Range includes both ends.
            createGun.transform.localScale = new Vector3(Random.Range(SingleClass<GameInit>.Instance.GKoneGunScaleXmin, SingleClass<GameInit>.Instance.GKoneGunScaleXmax), 1, 1);
        
        }

    }

    //用于初始化角色时调用第一只创建两只角色，问题处理放在这里
    public void CreateOneRen(float RenY = 0f)
    {
        // Both figures are loaded fresh on each call; ChangeRenDirection needs both references, so
        // it runs after both loads.
        WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenWhite", "GK" + gkid.ToString());
        BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenBlack", "GK" + gkid.ToString());
        RenH = WhiteRen.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        ChangeRenDirection();


        // Example: RenH 2, Score 0, GKoneGunNum 3 and GunH 1 give 1 + 3 = 4, putting the figure's
        // centre half its height above the stack top. Each point of Score raises it by one GunH.
        RenInitPosy = RenH / 2 + (Score + SingleClass<GameInit>.Instance.GKoneGunNum) * GunH;  //更改y  article-1.7



        // Zero means compute the height, so a caller cannot request a y of exactly 0.
        if (RenY != 0)
        {
            RenInitPosy = RenY;
        }

        WhiteRen.transform.parent = ParentTransform;
        BlackRen.transform.parent = ParentTransform;


        WhiteRen.transform.localPosition = new Vector3(WhiteRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy);
        BlackRen.transform.localPosition = new Vector3(BlackRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy);
    }

    public void DestroyRen()
    {
        Destroy(WhiteRen);
        Destroy(BlackRen);
    }


    /// <summary>
    /// A negative x scale mirrors the sprite. The two figures always get opposite scales, and any
    /// other side value leaves them as they are.
    /// </summary>
    void ChangeRenDirection()
    {
        switch (WhiteRenPos)
        {
            case PostionType.Left:
                WhiteRen.transform.localScale = new Vector3(-1, 1, 1);   //白门头朝左
                BlackRen.transform.localScale = new Vector3(1, 1, 1);    //黑门头朝右
                break;
            case PostionType.Right:
                WhiteRen.transform.localScale = new Vector3(1, 1, 1);    //白门头朝右
                BlackRen.transform.localScale = new Vector3(-1, 1, 1);   //黑门头朝左
                break;
            default: break;
        }
    }


    void CreateGun()
    {
        // In MGk mode, reaching WillcreateTimes returns before Go(0), so nothing new is scheduled
        // and the spawn chain ends.
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)     //要求产生的木块次数成功时退出.
        {
            if (willCreateTimes_jishu == WillcreateTimes)
            {
                CancelInvoke("CreateKuai");
                return;
            }
            else
                willCreateTimes_jishu++;
        }


        // Scheduling the next spawn first makes the spawn period equal to the CreateGunTime in
        // force at this moment.
        Go(0);      //继续队列

        // Spawned pieces load from GK1 regardless of gkid. They go under RootTransform, not
        // ParentTransform, so CheckRenPosY's shift does not move them.
        WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunWhite", "GK1");
        BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunBlack", "GK1");
        WhiteGun.transform.parent = RootTransform;
        BlackGun.transform.parent = RootTransform;

        // Rotated 90 degrees, a piece's width runs vertically, which is why GunW/2 is added to the
        // spawn height.
        WhiteGun.transform.localRotation = Quaternion.Euler(0, 0, 90);
        BlackGun.transform.localRotation = Quaternion.Euler(0, 0, 90);

        // The int Random.Range excludes its maximum, so this is 0 or 1; white and black always
        // take opposite sides.
        int Random_lr = Random.Range(0, 2);
        if (SingleClass<GameInit>.Instance.APKtype == APKType.IOS)   //是否是ios，如果是ios那么规定是只有左边.
        {
            Random_lr = 0;
        }
        if (Random_lr == 0)
        {
            // orthographicSize is half the view height, so the piece starts GunW/2 above that
            // height.
            WhiteGun.transform.localPosition = new Vector3(LeftPosX, GameObject.Find("FightCamera").GetComponent<Camera>().orthographicSize + GunW / 2, 0);
            BlackGun.transform.localPosition = new Vector3(RightPosX, GameObject.Find("FightCamera").GetComponent<Camera>().orthographicSize + GunW / 2, 0);
        }
        else
        {
            WhiteGun.transform.localPosition = new Vector3(RightPosX, GameObject.Find("FightCamera").GetComponent<Camera>().orthographicSize + GunW / 2, 0);
            BlackGun.transform.localPosition = new Vector3(LeftPosX, GameObject.Find("FightCamera").GetComponent<Camera>().orthographicSize + GunW / 2, 0);
        }

        // Both pieces share one width, shifted down by GunScaleXiShu. For example, min 1, max 2
        // and factor 0.3 give a range of 0.7 to 1.7. Black also copies white's y scale.
        float KuaiKuai = Random.Range(SingleClass<GameInit>.Instance.GKoneGunScaleXmin - GunScaleXiShu, SingleClass<GameInit>.Instance.GKoneGunScaleXmax - GunScaleXiShu);
        WhiteGun.transform.localScale = new Vector3(KuaiKuai, WhiteGun.transform.localScale.y);
        BlackGun.transform.localScale = new Vector3(KuaiKuai, WhiteGun.transform.localScale.y);

        // State 0 marks spawned pieces, which TheAgain keeps on continue rather than destroying.
        WhiteGun.GetComponent<GKoneGunMgr>().GunState = 0;
        BlackGun.GetComponent<GKoneGunMgr>().GunState = 0;
        WhiteGun.GetComponent<GKoneGunMgr>().isJieHold = false;
        BlackGun.GetComponent<GKoneGunMgr>().isJieHold = false;
    }

    void AddScore()
    {
        if (isWhiteGunChangedPos && isBlackGunChangedPos)
        {
            isCanTouch = true;   //可以点击移动
            // Above the shift threshold, scoreInterval records seconds between scoring pairs; below it,
            // zoomStep is set to the per-pair zoom step.
            if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
            {
                scoreTime = Time.time;
                scoreInterval = scoreTime - lastScoreTime; //　单位是秒
                lastScoreTime = scoreTime;
            }
            else
            {
                // The total extra camera size is spread over the pairs left up to 200 points. Size
                // 5, CameraFarMax 1.5, AllMoveDownScore 20 and GKNum 0 give 2.5 / 90, about 0.028
                // per pair.
                zoomStep = (SingleClass<GameInit>.Instance.CameraFarMax * mainCamareSize - mainCamareSize) / ((200 - SingleClass<GameInit>.Instance.AllMoveDownScore - SingleClass<GameInit>.Instance.GKNum) / 2);
                // Setting lastScoreTime here makes the first interval above the threshold measure
                // from the last pair below it.
                lastScoreTime = Time.time;
            }

            Score += 2;
            SelfScore += 2;

            if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
            {
                // In MGk mode the same 2 points also go to the FightCtrl_7 or FightCtrl_9 held by
                // FightCtrol, and its GoChange runs when its isWillChangeNowType is set.
                if (SingleClass<GameInit>.Instance.NowGKid == 7) //用于如果在左边警报状态条件下无法发来score，故转移到这里
                {
                    (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).AddScore(2);
                    if ((GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).isWillChangeNowType)
                    {
                        (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).GoChange();
                    }
                }
                else if (SingleClass<GameInit>.Instance.NowGKid == 9)
                {
                    (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_9).AddScore(2);
                    if ((GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_9).isWillChangeNowType)
                    {
                        (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_9).GoChange();
                    }
                }
            }
            
            SuccessTime += 1;
            Debug.Log(" level1 成功 次数" + SuccessTime);

            SclorLabel.text = Score.ToString();
            // Clearing both flags keeps this block from running again on the next frame.
            isWhiteGunChangedPos = false;
            isBlackGunChangedPos = false;
            // These run after Score is raised, so each of them sees the new total.
            ChangeGunDownTime();     //产生枪支的时间改变　接口
            ChangeGunDownSpeed();    //产生枪支速度改变 接口
            CheckRenPosY();              //控制游戏世界向下移动
            // Only an exact match with the maximum skips the update; a value above it is clamped
            // by ChangeGunScaleXiShu on the next pair.
            if (GunScaleXiShu == SingleClass<GameInit>.Instance.GKOneGunScaleXiShuMax)
                return;
            ChangeGunScaleXiShu();
        }
    }

    /// <summary>
    /// First moves the delay by CreateGunTimePreAdd while it is above CreateGunTimeMin, or else
    /// pins it to the minimum; then a score table can override it.
    /// </summary>
    void ChangeGunDownTime()        //产生枪支的时间改变
    {
        // theScore stays 0 for any other GKType.
        int theScore = 0;
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
            theScore = Score;
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            theScore = SelfScore;
        }
        if (CreateGunTime > theGkDate.TheGkDates[Datteid].CreateGunTimeMin)
            CreateGunTime += theGkDate.TheGkDates[Datteid].CreateGunTimePreAdd;
        else
        {
            CreateGunTime = theGkDate.TheGkDates[Datteid].CreateGunTimeMin;
        }

        // Thresholds and delays are parsed from the level data strings on every call, and index i
        // in one list pairs with index i in the other.
        ArrayList m_createTimeChangeScore = SingleClass<DrunkerFun>.Instance.StringToArrayList(theGkDate.TheGkDates[Datteid].CreateGunTimeChangScore, CovertDataType.Num);
        int scoreCount = m_createTimeChangeScore.Count;
        ArrayList m_createTimeChangeTo = SingleClass<DrunkerFun>.Instance.StringToArrayList(theGkDate.TheGkDates[Datteid].CreateGunTimeChang, CovertDataType.Float);
        // Scanning from the end, the last threshold the score exceeds wins. Thresholds 10, 20, 40
        // with delays 0.8, 0.6, 0.4 and a score of 25 give 0.6. A score at or below every
        // threshold keeps the value from above.
        for (int i = scoreCount - 1; i > -1; i--)
        {
            if (theScore > (int)m_createTimeChangeScore[i])
            {
                CreateGunTime = (float)m_createTimeChangeTo[i];
                break;
            }
        }
    }

    /// <summary>
    /// The check comes before the add, so the speed can pass the maximum once: 9 with max 10 and
    /// step 3 becomes 12, and the next call sets 10. The int cast drops fractions, so a step of 0.5
    /// adds nothing.
    /// </summary>
    void ChangeGunDownSpeed()     //产生枪支速度改变
    {
        if (GunDownSpeed < theGkDate.TheGkDates[Datteid].DownSpeedMax)
            GunDownSpeed += (int)theGkDate.TheGkDates[Datteid].DownSpeedPerAdd;
        else
            GunDownSpeed = (int)theGkDate.TheGkDates[Datteid].DownSpeedMax;
    }


    /// <summary>
    /// Grows by GKOneGunScaleXiShuPreAdd only when Score is even, and clamps once above the
    /// maximum. With max 0.5 and step 0.2 it goes 0.2, 0.4, 0.6, then 0.5 on the next pair.
    /// </summary>
    void ChangeGunScaleXiShu()      //缩放系数改变
    {

        if (GunScaleXiShu < SingleClass<GameInit>.Instance.GKOneGunScaleXiShuMax)
        {
            if (Score % 2 == 0)
                GunScaleXiShu += SingleClass<GameInit>.Instance.GKOneGunScaleXiShuPreAdd;
        }
        else if (GunScaleXiShu > SingleClass<GameInit>.Instance.GKOneGunScaleXiShuMax)
        {

            GunScaleXiShu = SingleClass<GameInit>.Instance.GKOneGunScaleXiShuMax;   //切记：是直接复制了最大的系统，要不然闹出bug．
        }
    }

    /// <summary>
    /// Above AllMoveDownScore, each pair lowers ParentTransform by two piece heights, and with it
    /// the initial stack and the figures; RootTransform stays put.
    /// </summary>
    void CheckRenPosY()      //元素向下移动 
    {
        if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
        {
            ParentTransform.localPosition = new Vector3(0, ParentTransform.localPosition.y - GunH * 2, 0);
        }
    }

    /// <summary>
    /// Both sides move inward by GKoneRenX / 2 / (0.5 / PreAdd), which equals GKoneRenX * PreAdd: 4
    /// and 0.1 give 0.4 per call. The figures keep their y.
    /// </summary>
    void ChangeLeftAndRightPos()   //缩放系数改变启用此方法            ps:已经停用．
    {
        LeftPosX += SingleClass<GameInit>.Instance.GKoneRenX / 2 / (0.5f / SingleClass<GameInit>.Instance.GKOneGunScaleXiShuPreAdd);        //这里如果修改的话，一定要把数学推出来，将数据全局话
        RightPosX -= SingleClass<GameInit>.Instance.GKoneRenX / 2 / (0.5f / SingleClass<GameInit>.Instance.GKOneGunScaleXiShuPreAdd);       //这里如果修改的话，一定要把数学推出来，将数据全局话

        //以下内容是对角色直接坐标的修改，因为是在状态稳定时发生，故可以这样做

        if (WhiteRenPos == PostionType.Left)
        {
            WhiteRen.transform.localPosition = new Vector3(LeftPosX, WhiteRen.transform.localPosition.y);
            BlackRen.transform.localPosition = new Vector3(RightPosX, BlackRen.transform.localPosition.y);
        }
        else if (WhiteRenPos == PostionType.Right)
        {
            WhiteRen.transform.localPosition = new Vector3(RightPosX, WhiteRen.transform.localPosition.y);
            BlackRen.transform.localPosition = new Vector3(LeftPosX, BlackRen.transform.localPosition.y);
        }


    }

    //角色移动        
    void MoveRen()     
    {
        // A click while TouchTimes is nonzero is used up by resetting TouchTimes to 0, so that
        // click moves nothing.
        if (InputManager.GetMouseButtonDown(0))
        {
            if (TouchTimes == 0)
            {
                //角色移动音效
                SingleClass<MusicMgr>.Instance.PlayMusci(WhiteRen, "move");
                //角色移动
                if (WhiteRenPos == PostionType.Left)   //此时 黑白角色都是面向坐方向
                {
                    // The side fields and targets change at click time; the figures reach the
                    // targets later in GoMove.
                    WhiteRenPos = PostionType.Right;
                    BlackRenPos = PostionType.Left;
                    WhiteRenGoMovePos = new Vector3(RightPosX, WhiteRen.transform.localPosition.y);
                    BlackRenGoMovePos = new Vector3(LeftPosX, BlackRen.transform.localPosition.y);
                    // 0.52 local units per FixedUpdate, positive toward RightPosX.
                    WhiteRenGoMoveSpeed = 0.52f;
                    BlackRenGoMoveSpeed = -0.52f;

                    if (isCanTouch)  //保证在未ｂｕｇ之前，角色移动方向是对的．
                    {
                        WhiteRen.GetComponent<Animator>().Play("Move");
                        BlackRen.GetComponent<Animator>().Play("Move");
                        isGoMove = true;
                    }
                }
                else if (WhiteRenPos == PostionType.Right)  //白角色面朝右，角色要像左移动
                {
                    WhiteRenPos = PostionType.Left;
                    BlackRenPos = PostionType.Right;
                    WhiteRenGoMovePos = new Vector3(LeftPosX, WhiteRen.transform.localPosition.y);
                    BlackRenGoMovePos = new Vector3(RightPosX, BlackRen.transform.localPosition.y);
                    WhiteRenGoMoveSpeed = -0.52f;
                    BlackRenGoMoveSpeed = 0.52f;
                    if (isCanTouch)  //保证在未ｂｕｇ之前，角色移动方向是对的．
                    {
                        WhiteRen.GetComponent<Animator>().Play("Move");
                        BlackRen.GetComponent<Animator>().Play("Move");
                        isGoMove = true;
                    }
                }
                // Flips facing to match the new side fields right away, before the move finishes.
                ChangeRenDirection();
            }
            else
            {
                TouchTimes = 0;
            }
        }
    }

    /// <summary>
    /// Each physics step forces both figures into Nomal and moves them by their speeds. Once the
    /// white figure is closer than one 0.52 step to its target, both are snapped exactly onto their
    /// targets; only the white figure's distance decides this.
    /// </summary>
    void GoMove()
    {
        //这样改进的原因是，为了严加控制当角色移动时．
        //当点击移动时，起初设置为nomal上没有什么问题，但是　角色一旦碰撞完成开始下落时，使用这个方法不行，
        //如果点下落的地方使用nomal，　使用的时nomal显示，而且屁股移动位置也不正常．
        BlackRen.GetComponent<GKoneRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);      //目前就这个方法好用．
        WhiteRen.GetComponent<GKoneRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);

        WhiteRen.transform.localPosition = new Vector3(WhiteRen.transform.localPosition.x + WhiteRenGoMoveSpeed, WhiteRen.transform.localPosition.y);
        BlackRen.transform.localPosition = new Vector3(BlackRen.transform.localPosition.x + BlackRenGoMoveSpeed, BlackRen.transform.localPosition.y);
        if (Vector3.Distance(WhiteRen.transform.localPosition, WhiteRenGoMovePos) < 0.52f)
        {
            isGoMove = false;
            WhiteRen.transform.localPosition = WhiteRenGoMovePos;
            BlackRen.transform.localPosition = BlackRenGoMovePos;
        }

    }

    /// <summary>
    /// Grows the fight camera until it reaches Camera.main's size times CameraFarMax. Example:
    /// zoomStep 0.028 and scoreInterval 1.2 s give 60 steps of about 0.00047 each.
    /// </summary>
    void FarFightCamare()
    {
        if (FightCamera.GetComponent<Camera>().orthographicSize < Camera.main.orthographicSize * SingleClass<GameInit>.Instance.CameraFarMax)
        {
            // Adds zoomStep spread over the number of 0.02 s physics steps in the last scoreInterval,
            // so each pair's zoom step finishes by about when the next pair lands.
            FightCamera.GetComponent<Camera>().orthographicSize += (zoomStep / (scoreInterval / 0.02f));
        }
    }
}
