/*
 * Runs a level where coloured big balls spawn at the top on one self-repeating timer. A second
 * timer places a small ball of the next colour at WhiteRen's BallPos, and a tap launches it
 * upward. OnStart calls Init, then starts both chains through Go and GoChange, either at once or
 * after a two-second wait. GoCreateBigBall and ChangeSmallBall each reschedule their own chain
 * until isOver is set or TheOver cancels both invokes. The held small ball lives in SmallBall with
 * isHaveSmallBall, and big-ball colours are drawn from the CreatedColor bag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightCtrl_6 : FightBase {
    float GunH;
    public GameObject WhiteRen;
    public GameObject BlackRen;
    public GameObject WhiteGun;
    public GameObject BlackGun;
    GameObject SmallBall;
    float LeftGunX;
    float RightGunX;
    float CreateBallTime;
    float ChangeBallTime;
    /// <summary>
    /// Small-ball colour cycle indexed by BallColorType_i. Its fourth entry is reached only on MGk
    /// levels 10, 12 and 14.
    /// </summary>
    BallColorType[] ballColorType;
    /// <summary>
    /// Bag of colour numbers for big balls. Each draw removes one, and GoCreateBigBall refills it
    /// when it is empty.
    /// </summary>
    List<int> CreatedColor;
    int BallColorType_i;
    bool isTouch;
    /// <summary>
    /// True from placing a small ball until it is launched, so each held ball can be launched at
    /// most once.
    /// </summary>
    bool isHaveSmallBall;
    /// <summary>
    /// Colour of the last big ball, compared with the next draw to avoid an immediate repeat.
    /// </summary>
    BallColorType oldColor;

    public FightCtrl_6() {
        CreateBallTime = 0.1f;
        ChangeBallTime = 0.1f;
        ballColorType = new BallColorType[] {
            BallColorType.Red,
            BallColorType.Blue,
            BallColorType.Green,
            BallColorType.Other,
        };
        List<int> colors = new List<int> ();
        colors.Add (0);
        colors.Add (1);
        colors.Add (2);
        CreatedColor = colors;
    }

    /// <summary>
    /// Starts at InitDownSpeed and rises on each point toward DownSpeedMax, never above it.
    /// </summary>
    public int BallDownSpeed { get; private set; }

    #region FightCtrol
    // Use this for initialization
    protected override void OnStart() {
        // Both chains start together: Go for big balls and GoChange for small balls.
        Init ();
        if (SingleClass<GameInit>.Instance.InFightType == (int)FightState.NomalFight) {
            Go ();
            GoChange ();
        } else if (SingleClass<GameInit>.Instance.InFightType == (int)FightState.DeleaFight) {
            StartCoroutine (DeleaGo (0));
        } 
    }

    public void GoDeleaGo(int type) {
        StartCoroutine (DeleaGo(type));
    }

    IEnumerator DeleaGo(int type) {
        yield return new WaitForSeconds (2);
        Go (type);
        GoChange ();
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
        // Reads GameInit's GKsixRenX rather than the level data, mirrored around zero.
        LeftPosX = -SingleClass<GameInit>.Instance.GKsixRenX;
        RightPosX = SingleClass<GameInit>.Instance.GKsixRenX;
    }

    public override void Init(int TheGkId = 0,int Type = 0) {
        base.Init (TheGkId);
        CreateBallTime = 0.1f;
        ChangeBallTime = 0.1f;
        //颜色
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            if (SingleClass<GameInit>.Instance.NowGKid == 10 || SingleClass<GameInit>.Instance.NowGKid == 12 || SingleClass<GameInit>.Instance.NowGKid == 14) {
                CreatedColor.Add (4);
            }
        }
        // Restarts the small-ball cycle at its first entry.
        BallColorType_i = 0;
        // With the bag empty, the first GoCreateBigBall refills it with this level's colours.
        CreatedColor.Clear ();
        BallDownSpeed = (int)theGkDate.TheGkDates[Datteid].InitDownSpeed;
        InitRenPos ();
        InitGun ();
        CreateRen ();
        isHaveSmallBall = false;

        isOver = false;
    }

    public override void Go(int type = 0) {
        if (!isOver) {
            // GoCreateBigBall calls Go again, so this schedules the next big-ball link. While
            // Score is 0, each link resets the delay to CreateGunTimeInit.
            Invoke ("GoCreateBigBall",CreateBallTime);
            if (Score == 0) {
                CreateBallTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;
            }
        }
    }

    public override void OnClearGameScene() {
        UITopWeiget.Instance.gameObject.SetActive (false);

        clearCount = 0;
        childCount = ParentTransform.childCount;
        clearTr = null;
        for (int i = 0; i < childCount; i++) {
            clearTr = ParentTransform.GetChild (i);
            if (clearTr != null) {
                // Only big balls are cleared here; TheOver and TheAgain deal with the held small
                // ball.
                if (clearTr.tag.Equals ("BigBall")) {
                    clearCount++;
                    Destroy (clearTr.gameObject);
                }
            }
        }
    }

    public override void Over() {
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk) {
            // NGk levels stop locally. MGk levels mark this level over and let the FightCtrl
            // controller run its own Over.
            base.Over ();
            TheOver ();
            ShakeCamare (0);
        } else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            isOver = true;
            GameObject.Find ("FightCtrl").GetComponent<FightCtrol> ().fightCtrl.Over ();
        }
    }

    public void TheOver() {
        // Stops taps, ends both chains and removes the held small ball before freezing the big
        // balls.
        isTouch = false;
        
        CancelInvoke ("GoCreateBigBall");
        CancelInvoke ("GoChangeSmallBall");
        Destroy (SmallBall);
        //清除所有小球的移动
        GameObject[] BigBalls = GameObject.FindGameObjectsWithTag ("BigBall");
        for (int i = 0; i < BigBalls.Length; i++) {
            Rigidbody2D rg = BigBalls [i].GetComponent<Rigidbody2D> ();
            if (rg != null) {
                rg.Sleep ();
                // Freezing Y together with Sleep keeps each big ball in place. Every
                // BigBall-tagged object needs a GksixBallMgr for the next line.
                rg.constraints = RigidbodyConstraints2D.FreezePositionY;
            }
            BigBalls[i].GetComponent<GksixBallMgr>().IsScale = false;
        }
    }

    public override void Again(bool a_initData , bool a_clearGameScene = true) {
        base.Again (a_initData, a_clearGameScene);
        if (a_initData) {
            Init (0, 0);
            Go ();
            GoChange ();
        } else {
            TheAgain (a_initData);
        }
    }

    public void TheAgain(bool a_initData) {
        if (!a_initData) {
            //删除
            GameObject DeadBigBall = null;
            // FindGameObjectWithTag throws when the tag is not defined in the project, so the
            // catch treats that case like no object found.
            try {
                DeadBigBall = GameObject.FindGameObjectWithTag ("GK6DeadBigBall");
            } catch {
                DeadBigBall = null;
            }
            if (DeadBigBall != null) {
                Destroy (DeadBigBall);

            }
            // The held small ball is removed and its flag cleared, so no tap can launch it.
            Destroy (SmallBall);
            isHaveSmallBall = false;
            GameObject[] BigBalls = GameObject.FindGameObjectsWithTag ("BigBall");
            for (int i = 0; i < BigBalls.Length; i++) {
                BigBalls [i].GetComponent<GksixBallMgr> ().Iscontinue = true;
            }

            //关于人的
            Destroy (WhiteRen);
            Destroy (BlackRen);
            CreateRen ();

            isOver = false;
            isTouch = true;
            Go ();
            GoChange ();
        }
    }

    public void AddScore() {
        SuccessTime += 1;
        Debug.Log("level4 成功次数"+SuccessTime);
        Score += 1;
        SclorLabel.text = Score.ToString();
        // On MGk sub-levels 8, 10, 12 and 14, each point is also passed as one point to the
        // matching FightCtrl_8, _10, _12 or _14 controller.
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            //把子关卡的Score给大关卡
            if (SingleClass<GameInit>.Instance.NowGKid == 8) {
                ((FightCtrl_8)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl).AddScore(1);
            } else if (SingleClass<GameInit>.Instance.NowGKid == 10) {
                ((FightCtrl_10)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl).AddScore(1);
            } else if (SingleClass<GameInit>.Instance.NowGKid == 12) {
                ((FightCtrl_12)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl).AddScore(1);
            } else if (SingleClass<GameInit>.Instance.NowGKid == 14) {
                ((FightCtrl_14)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl).AddScore(1);
            }
        }
        ChangeBallCreateTime ();
        ChangeBallDownSpeed ();
        // The colour-change delay is tuned only on every third point: 3, 6, 9 and so on.
        if (Score % 3 == 0) {
            ChangeBallChangeTime ();
        }
    }
    #region private

    /// <summary>
    /// Loads the black gun at LeftPosX and the white gun at RightPosX. GunH comes from the black
    /// gun only.
    /// </summary>
    void InitGun() {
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
            GameObject Gun = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, name,"GK"+this.gkid);
            Gun.transform.parent = ParentTransform;
            Gun.transform.localPosition = new Vector3 (x, 0);
            if (i == 0) {
                GunH = Gun.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                BlackGun = Gun;
            } else if (i == 1) {
                WhiteGun = Gun;
            }
        }
    }

    void CreateRen() {
        WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "RenWhite","GK"+this.gkid);
        BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, "RenBlack","GK"+this.gkid);
        WhiteRen.transform.parent = ParentTransform;
        BlackRen.transform.parent = ParentTransform;
        // Both Ren are placed at RenH / 2 + GunH using the white sprite's height; with RenH 1.6
        // and GunH 2, that is y 2.8.
        float RenH = WhiteRen.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        WhiteRen.transform.localPosition = new Vector3 (RightPosX, RenH / 2f + GunH);
        BlackRen.transform.localPosition = new Vector3 (LeftPosX, RenH / 2f + GunH);
    }

    /// <summary>
    /// ChangeSmallBall calls GoChange again, making a second chain independent of Go. Because the
    /// delay is reset only after scheduling, the first small ball still comes after 0.1 seconds.
    /// </summary>
    public void GoChange() {
        if (!isOver) {
            Invoke ("GoChangeSmallBall",ChangeBallTime);

            if (Score == 0) {
                ChangeBallTime = theGkDate.TheGkDates[Datteid].ChangeBallTimeInit;
            }
        }
    }

    void GoChangeSmallBall() {
        // Uses the current index, then advances it and wraps. It wraps after index 2 on NGk and
        // most MGk levels (Red, Blue, Green, Red…) and after index 3 on MGk levels 10, 12 and 14.
        ChangeSmallBall (ballColorType[BallColorType_i]);
        BallColorType_i++;
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk) {
            if (BallColorType_i > 2) {
                BallColorType_i = 0;
            }
        } else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            if (SingleClass<GameInit>.Instance.NowGKid == 10 || SingleClass<GameInit>.Instance.NowGKid == 12 || SingleClass<GameInit>.Instance.NowGKid == 14) {
                if (BallColorType_i > 3) {
                    BallColorType_i = 0;
                }
            } else {
                if (BallColorType_i > 2) {
                    BallColorType_i = 0;
                }
            }
        }
    }

    void ChangeSmallBall(BallColorType type) {
        // Schedules the next colour change before doing this one.
        GoChange ();
        //动画
        WhiteRen.GetComponent<Animator>().Play("GK6WhiteRenFight",0,0f);

        //硬处理
        GameObject[] SmallBalls = GameObject.FindGameObjectsWithTag ("SmallBall");
        for (int i = 0; i < SmallBalls.Length; i++) {
            if (SmallBalls [i].GetComponent<GKsixSmallBallMgr> ().SmallBallState == (int)SmallState.StopPatch) {
                Destroy (SmallBalls [i]);
            }
        }

        //三个球的ColorType 和图片是对应的
        string prefabName = "SmallBall" + type;
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            if (SingleClass<GameInit>.Instance.NowGKid == 8) {
                prefabName += 1;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 10) {
                prefabName += 2;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 12) {
                prefabName += 3;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 14) {
                prefabName += 4;
            }
        }
        SmallBall = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, prefabName,"GK"+this.gkid) ;
        SmallBall.GetComponent<GKsixSmallBallMgr>().SmallBallColor = type;
        SmallBall.GetComponent<GKsixSmallBallMgr>().SmallBallState = (int)SmallState.StopPatch;
        // The world position is set from BallPos before reparenting; assigning transform.parent
        // keeps the world position, so the ball stays at BallPos.
        SmallBall.transform.position = WhiteRen.transform.Find ("BallPos").position;
        SmallBall.transform.parent = ParentTransform;
        // A new ball replaces any earlier held one, so a tap always launches the newest.
        isHaveSmallBall = true;
    }

    void GoCreateBigBall() {
        isTouch = true;
        Go ();
        // Refills the bag with 0, 1 and 2, plus 3 on MGk levels 10, 12 and 14.
        if (CreatedColor.Count == 0) {
            CreatedColor.Add (0);
            CreatedColor.Add (1);
            CreatedColor.Add (2);
            if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
                if (SingleClass<GameInit>.Instance.NowGKid == 10 || SingleClass<GameInit>.Instance.NowGKid == 12 || SingleClass<GameInit>.Instance.NowGKid == 14) {
                    CreatedColor.Add (3);
                }
            }
        }
        int index = Random.Range (0, CreatedColor.Count);
        int color = CreatedColor [index];
        // A draw matching the last colour is dropped and redrawn from the rest. If a round ends on
        // 2 and the refill {0,1,2} draws 2, it draws again from {0,1}, so that round yields only
        // two balls.
        if ((int)oldColor == color) {
            CreatedColor.RemoveAt (index);
            index = Random.Range (0, CreatedColor.Count);
            color = CreatedColor [index];
        }
        oldColor = (BallColorType)color;
        
        // Removes the used colour so it cannot return until the bag is refilled.
        CreatedColor.RemoveAt (index);
        CreateBigBall ((BallColorType)color);
    }

    void CreateBigBall(BallColorType type) {
        //三个球的ColorType 和图片是对应的
        string prefabName = "BigBall" + type;
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk) {
            if (SingleClass<GameInit>.Instance.NowGKid == 8) {
                prefabName += 1;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 10) {
                prefabName += 2;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 12) {
                prefabName += 3;
            } else if (SingleClass<GameInit>.Instance.NowGKid == 14) {
                prefabName += 4;
            }
        }
        // The name follows the small-ball pattern, for example BigBallRed, or BigBallRed3 on MGk
        // level 12.
        GameObject BigBall = SingleClass<ResourceMgr>.Instance.LoadResource (ResourseType.NoUI, prefabName,"GK"+this.gkid);
        BigBall.GetComponent<GksixBallMgr>().BallColor = type;
        BigBall.transform.parent = ParentTransform;
        BigBall.transform.localPosition = new Vector3 (0, 2 * Camera.main.orthographicSize);
        BigBall.transform.localScale = new Vector3 (0.5f,0.5f,1);
    }
    #region judging
    #region math
    #region action

    void ChangeBallCreateTime() {
        // Steps by CreateGunTimePreAdd while above CreateGunTimeMin; otherwise the delay is pinned
        // to the minimum.
        if (CreateBallTime > theGkDate.TheGkDates[Datteid].CreateGunTimeMin) {
            CreateBallTime += theGkDate.TheGkDates[Datteid].CreateGunTimePreAdd;
        } else {
            CreateBallTime = theGkDate.TheGkDates[Datteid].CreateGunTimeMin;
        }
    }

    void ChangeBallDownSpeed() {
        if (BallDownSpeed < theGkDate.TheGkDates[Datteid].DownSpeedMax) {
            // Caps in the same step, so the speed never exceeds DownSpeedMax: 8 plus 3 with max 10
            // gives 10.
            if (BallDownSpeed + (int)theGkDate.TheGkDates[Datteid].DownSpeedPerAdd > theGkDate.TheGkDates[Datteid].DownSpeedMax) {
                BallDownSpeed = (int)theGkDate.TheGkDates[Datteid].DownSpeedMax;
            } else {
                BallDownSpeed += (int)theGkDate.TheGkDates[Datteid].DownSpeedPerAdd;
            }
        } else {
            BallDownSpeed = (int)theGkDate.TheGkDates[Datteid].DownSpeedMax;
        }
    }

    void ChangeBallChangeTime() {
        // Steps by ChangeBallTimePreAdd while above ChangeBallTimeMin; otherwise the delay is
        // pinned to that minimum.
        if (ChangeBallTime > theGkDate.TheGkDates[Datteid].ChangeBallTimeMin) {
            ChangeBallTime += theGkDate.TheGkDates[Datteid].ChangeBallTimePreAdd;
        } else {
            ChangeBallTime = theGkDate.TheGkDates[Datteid].ChangeBallTimeMin;
        }
    }

    /// <summary>
    /// Alternates the launch sound: ha1 on WhiteRen, then ha2 on BlackRen.
    /// </summary>
    bool isHa;
    void MoveRen() {
        if (InputManager.GetMouseButtonDown(0)) {
            // Taps act only while a ball is held, and the flag is cleared first so that one ball
            // launches once.
            if (isHaveSmallBall) {
                isHaveSmallBall = false;
                if (!isHa) {
                    SingleClass<MusicMgr>.Instance.PlayMusci (WhiteRen,"ha1"); 
                    isHa = true;
                } else {
                    SingleClass<MusicMgr>.Instance.PlayMusci (BlackRen,"ha2"); 
                    isHa = false;
                }
                BlackRen.GetComponent<Animator> ().Play ("GK6BlackRenFight", 0, 0f);
                // Switching to Move keeps the next ChangeSmallBall from destroying this ball.
                SmallBall.GetComponent<GKsixSmallBallMgr> ().SmallBallState = (int)SmallState.Move;
                SmallBall.transform.localPosition = new Vector3 (SmallBall.transform.localPosition.x
                    , SmallBall.transform.localPosition.y + 0.9f);//0.9是偏移量
                // A new Rigidbody2D with zero gravity gets a single upward AddForce of 1300, so no
                // gravity pulls the ball back down.
                Rigidbody2D SmallBallRD = SmallBall.AddComponent<Rigidbody2D> ();
                SmallBallRD.gravityScale = 0;
                SmallBallRD.AddForce (Vector3.up * 1300);
                // WhiteRen returns to its Nomal state once the ball has left.
                WhiteRen.GetComponent<Animator> ().Play ("Nomal");
            }
        }
    }
    #endregion
    #endregion
    #endregion
    #endregion
}
