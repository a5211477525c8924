/*
 * Runs a level where small balls spawn above two side positions on a self-repeating timer, while
 * each tap switches Ren between two poses. OnStart calls Init, then Go either at once or, in the
 * delayed fight type, after two seconds. Go schedules CreateBall and starts GanRaoBallNum
 * extra-ball coroutines, and CreateBall calls Go again. Spawning therefore loops until isOver is
 * set or TheOver cancels the invoke and coroutines. AddScore feeds the spawn timing, fall speed
 * and gun height. Over acts locally, or on MGk levels hands off to the controller on the FightCtrl
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightCtrl_5 : FightBase {
    public GameObject Ren;
    public GameObject WhiteRen;
    public GameObject BlackRen;
    public GameObject WhiteGun;
    public GameObject BlackGun;

    /// <summary>
    /// Sprite height of the last gun loaded, which is the white gun. TheAgain uses it to lift a
    /// recreated Ren by as much as the guns have grown.
    /// </summary>
    float GunH;
    float LeftGunX;
    float RightGunX;
    /// <summary>
    /// Stays false until the first CreateBall runs and is cleared in Over, so taps are ignored
    /// before the first ball and after a loss.
    /// </summary>
    bool isTouch;
    /// <summary>
    /// Delay before the next CreateBall. It is 0.1 only for the first call, then Go replaces it
    /// with CreateGunTimeInit and each point tunes it.
    /// </summary>
    float CreateBallTime = 0.1f;

    string BigBallName = "BigBall";
    string SmallBallName = "SmallBall";
    string RenName = "Ren";
    /// <summary>
    /// X positions for the extra balls, indexed by coroutine number, so GanRaoBallNum must not
    /// exceed these five entries. With RenX 2 it holds 0, -1, 1, -3, 3.
    /// </summary>
    float[] OtherBalls = new float[5];
    int GanRaoBallNum = 1;
    /// <summary>
    /// Side picked by the previous CreateBall. The value -1 means none yet, so the first pick is
    /// never redrawn.
    /// </summary>
    int oldPosTypeX = -1;

    /// <summary>
    /// Current pose, toggled between 0 and 1 by MoveRen. TheAgain reads it to restore the pose on a
    /// recreated Ren.
    /// </summary>
    public int CatOnWho { get; set; }
    public int BallDownSpeed { get; private set; }
    #region FightCtrol
    // Use this for initialization
    protected override void OnStart() {
        // Init must run before either branch so that the guns, Ren and positions exist when the
        // first CreateBall fires.
        Init ();
        if (SingleClass<GameInit>.Instance.InFightType == (int)FightState.NomalFight) {
            Go ();
        } else if (SingleClass<GameInit>.Instance.InFightType == (int)FightState.DeleaFight) {
            StartCoroutine (DeleaGo (0));
        }
    }

    public void GoDeleaGo(int type) {
        StartCoroutine (DeleaGo(type));
    }

    IEnumerator DeleaGo(int type) {
        // Go runs only after this wait. StopAllCoroutines in TheOver also drops a wait that is
        // still pending.
        yield return new WaitForSeconds (2);
        Go (type);
    }

    protected override void OnUpdate() {
        if (!isOver) {
            if (isTouch) {
                MoveRen ();
            }
        }
    }
    #endregion


    protected override void InitRenPos() {
        // Ren's two X positions mirror the level data's RenX around zero.
        LeftPosX = -theGkDate.TheGkDates[Datteid].RenX;
        RightPosX = theGkDate.TheGkDates[Datteid].RenX;
    }
    public override void Init(int TheGkId = 0,int Type = 0) {
        base.Init (TheGkId);
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            // On MGk sub-level 11, the prefab names get a 1 suffix and five extra balls are used
            // instead of one.
            if (SingleClass<GameInit>.Instance.NowGKid == 11) {
                BigBallName += 1.ToString();
                SmallBallName += 1.ToString();
                RenName += 1.ToString();
                GanRaoBallNum = 5;
            }
        }

        // Restores the short first delay, so a fresh start spawns its first ball after 0.1
        // seconds.
        CreateBallTime = 0.1f;
        CatOnWho = 0;
        BallDownSpeed = (int)theGkDate.TheGkDates[Datteid].InitDownSpeed;
        // InitRenPos must come first because the extra-ball X values, the gun positions and the
        // Ren placement all read LeftPosX and RightPosX.
        InitRenPos ();
        InitOtherBallX ();
        InitGunAndBigBall ();
        CreateRen ();

        isOver = false;
    }

    void InitOtherBallX() {
        OtherBalls[0] = 0f;
        OtherBalls[1] = LeftPosX / 2f;
        OtherBalls[2] = RightPosX / 2f;
        OtherBalls[3] = LeftPosX * 3f / 2f;
        OtherBalls[4] = RightPosX * 3f / 2f;
    }

    public override void Go(int type = 0) {

        if (!isOver) {
            // CreateBall calls Go in turn, so each call here schedules the next link of a
            // repeating chain.
            Invoke ("CreateBall",CreateBallTime);
            for (int i = 0; i < GanRaoBallNum; i++) {
                // StartCoroutine runs each coroutine up to its first yield at once, so the random
                // delay uses CreateBallTime before the Score check below changes it.
                StartCoroutine (GoCreateOtherBall (i));
            }
            // While no point is scored, every link resets the delay to CreateGunTimeInit; after
            // that only ChangeBallDownTime changes it.
            if (Score == 0) {
                CreateBallTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;
            }
        }
    }

    public override void OnClearGameScene() {
        UITopWeiget.Instance.gameObject.SetActive (false);

        clearCount = 0;
        // Destroy is deferred to the end of the frame, so the child count and GetChild indices
        // stay valid while this loop runs.
        childCount = ParentTransform.childCount;
        clearTr = null;
        for (int i = 0; i < childCount; i++) {
            clearTr = ParentTransform.GetChild (i);
            if (clearTr != null) {
                if (clearTr.tag.Equals ("SmallBall")) {
                    clearCount++;
                    Destroy (clearTr.gameObject);
                }
            }
        }
    }

    public override void Over() {
        // NGk levels stop everything here. MGk levels only mark this level over and let the
        // FightCtrl controller run its own Over.
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk) {
            base.Over ();
            isTouch = false;
            TheOver ();
            ShakeCamare (0);
        } else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            isOver = true;
            GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl.Over ();
        }
    }

    public void TheOver() {
        // Cancelling the invoke ends the CreateBall chain, and StopAllCoroutines drops pending
        // extra balls and any DeleaGo wait.
        CancelInvoke ("CreateBall");
        StopAllCoroutines ();

        //清除所有小球的移动
        GameObject[] SmallBalls = GameObject.FindGameObjectsWithTag ("SmallBall");
        for (int i = 0; i < SmallBalls.Length; i++) {
            Rigidbody2D rg = SmallBalls [i].GetComponent<Rigidbody2D> ();
            if (rg != null) {
                rg.Sleep ();
            }
        }
    }

    public override void Again(bool a_initData , bool a_clearGameScene = true) {
        base.Again (a_initData, a_clearGameScene);
        // With a_initData, the level is rebuilt through Init; otherwise TheAgain resumes with the
        // current score and guns.
        if (a_initData) {
            Init (0, 0);
            Go ();
        } else {
            TheAgain (a_initData);
        }
    }

    public void TheAgain(bool a_initData) {
        if (!a_initData) {
            //关于人的
            Destroy (Ren);
            CreateRen ();
            if (CatOnWho == (int)RenColor.White) {
                Ren.GetComponent<Animator> ().Play ("GK5WhiteRenFight",0,0f);
            }
            // Lifts Ren by the guns' growth: with GunH 2 and a gun Y scale of 1.11, y is 2 × 0.11
            // = 0.22.
            Ren.transform.localPosition = new Vector3 (Ren.transform.localPosition.x
                , GunH * (WhiteGun.transform.localScale.y - 1));

            //在运行的小球
            GameObject[] SmallBalls = GameObject.FindGameObjectsWithTag ("SmallBall");
            for (int i = 0; i < SmallBalls.Length; i++) {
                SmallBalls [i].GetComponent<GKfiveBallMgr> ().IsContinue = true;
            }

            isOver = false;
            isTouch = true;
            Go ();
        }
    }

    public void AddScore(int type = 0) {
        SuccessTime += 1;
        Debug.Log("level3 成功次数 "+SuccessTime);
        Score += 1;
        SclorLabel.text = Score.ToString();
        // On MGk sub-level 11, each point is also passed to FightCtrl_11 as one point.
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            //把子关卡的Score给大关卡
            if (SingleClass<GameInit>.Instance.NowGKid == 11) {
                ((FightCtrl_11)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl).AddScore(1);
            }
        }
        ChangeBallDownTime ();
        ChangeBallDownSpeed ();
        // Score is raised before this check, so the guns grow only for scores 1 to 59, which is at
        // most 59 steps.
        if (Score < 60) {
            ChangeGunL ();
        }
    }
    #region private
    /// <summary>
    /// 初始化炮 与大球
    /// </summary>
    void InitGunAndBigBall() {
        // Loads the black gun at LeftPosX and the white gun at RightPosX, then the big ball at y =
        // 2 × the camera's orthographicSize.
        string name = string.Empty;
        float x = 0;
        for (int i = 0; i < 2; i++) {
            if (i == 0) {
                name = "GunBlack";
                x = LeftPosX;
            } else if (i == 1) {
                name = "GunWhite";
                x = RightPosX;
            }
            GameObject Gun = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, name, "GK" + this.gkid);
            GunH = Gun.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            Gun.transform.parent = ParentTransform;
            Gun.transform.localPosition = new Vector3 (x, 0);
            if (i == 0) {
                BlackGun = Gun;
            } else if (i == 1) {
                WhiteGun = Gun;
            }
        }

        GameObject BigBall = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, BigBallName,"GK"+this.gkid);
        BigBall.transform.parent = ParentTransform;
        BigBall.transform.localPosition = new Vector3 (0, 2 * Camera.main.orthographicSize);
    }

    void CreateRen() {
        // The Ren prefab must contain children named RenWhite and RenBlack. It is placed at the
        // centre of ParentTransform.
        Ren = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, RenName, "GK" + this.gkid);
        WhiteRen = Ren.transform.Find ("RenWhite").gameObject;
        BlackRen = Ren.transform.Find ("RenBlack").gameObject;
        Ren.transform.parent = ParentTransform;
        Ren.transform.localPosition = new Vector3 (0, 0);
    }

    void CreateBall() {
        // Touch is enabled here, so taps count only once the first ball has spawned.
        isTouch = true;
        Go ();

        GameObject SmallBall = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, SmallBallName, "GK5");
        SmallBall.transform.parent = ParentTransform;
        // Integer Random.Range excludes its upper bound, so the side is 0 or 1. A repeat is
        // redrawn once, so the same side follows with chance 1/4 instead of 1/2.
        int posTypeX = UnityEngine.Random.Range (0, 2);
        if (posTypeX == oldPosTypeX) {
            posTypeX = UnityEngine.Random.Range (0, 2);
        }
        oldPosTypeX = posTypeX;
        float x = 0;
        if (posTypeX == 0) {
            x = LeftPosX;
        } else if (posTypeX == 1) {
            x = RightPosX;
        }
        // Spawn height sits 2.25 below the big ball's y.
        SmallBall.transform.localPosition = new Vector3 (x, 2 * Camera.main.orthographicSize - 2.25f);
    }

    IEnumerator GoCreateOtherBall(int i) {
        // Waits a random 0.5 to 1.5 times CreateBallTime; with 0.1 that is 0.05 to 0.15 seconds.
        yield return new WaitForSeconds (UnityEngine.Random.Range (CreateBallTime * 0.5f, CreateBallTime * 1.5f));
        GameObject SmallBall = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, SmallBallName, "GK5");
        SmallBall.transform.parent = ParentTransform;
        SmallBall.transform.localPosition = new Vector3 (OtherBalls [i], 2 * Camera.main.orthographicSize - 2.25f);
    }

    #region judging

    #region math

    #region action

    //改变
    void ChangeBallDownTime() {
        // Steps by CreateGunTimePreAdd while above CreateGunTimeMin; once at or below, it is
        // pinned to the minimum. With 1.0, a step of -0.1 and a minimum of 0.5, one point gives
        // 0.9.
        if (CreateBallTime > theGkDate.TheGkDates[Datteid].CreateGunTimeMin) {
            CreateBallTime += theGkDate.TheGkDates[Datteid].CreateGunTimePreAdd;
        } else {
            CreateBallTime = theGkDate.TheGkDates[Datteid].CreateGunTimeMin;
        }
    }

    void ChangeBallDownSpeed() {
        // The step is truncated to int and added while below DownSpeedMax, so the speed can pass
        // the max once before the next call sets it: 8 plus 3 with max 10 gives 11, then 10.
        if (BallDownSpeed < theGkDate.TheGkDates[Datteid].DownSpeedMax) {
            BallDownSpeed += (int)theGkDate.TheGkDates[Datteid].DownSpeedPerAdd;
        } else {
            BallDownSpeed = (int)theGkDate.TheGkDates[Datteid].DownSpeedMax;
        }
    }

    void ChangeGunL() {
        WhiteGun.transform.localScale = new Vector3 (WhiteGun.transform.localScale.x
            , WhiteGun.transform.localScale.y + 0.03666667f);
        BlackGun.transform.localScale = new Vector3 (BlackGun.transform.localScale.x
            , BlackGun.transform.localScale.y + 0.03666667f);
    }

    void MoveRen() {
        // Each press flips CatOnWho, plays the matching sound on that child and restarts the
        // matching Ren animation from its first frame.
        if (InputManager.GetMouseButtonDown(0)) {
            if (CatOnWho == 0) {
                //attention 音效
                SingleClass<MusicMgr>.Instance.PlayMusci (WhiteRen,"ha2");
                CatOnWho = 1;
                Ren.GetComponent<Animator>().Play("GK5WhiteRenFight",0,0f);

            } else if (CatOnWho == 1) {
                SingleClass<MusicMgr>.Instance.PlayMusci (BlackRen,"ha1");
                CatOnWho = 0;
                Ren.GetComponent<Animator>().Play("GK5BlackRenFight",0,0f);
            }
        }
    }

    #endregion

    #endregion

    #endregion
    #endregion
}
