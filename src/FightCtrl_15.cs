/*
 * Runs a pair of moving guns, one white and one black, each carrying a Ren, above two static
 * columns of stacked guns. Init lays out the columns and then places the first pair. A press sends
 * both guns Move(0). PlayAnimation, AfterFightAnimation and CreateGun play the fight, score a
 * point and lower the guns, and bring in a new pair. Each pair is kept in UIRootOverCtrl's
 * m_showShopHideObj list. Scoring raises GunUpDownSpeed every fifth point.
 */
using UnityEngine;

public class FightCtrl_15 : FightBase
{
    public float GunUpDownSpeed { get; private set; }

    /// <summary>
    /// GunH and GunW come from the sprite bounds of the guns loaded in InitGun. Each load
    /// overwrites them, so the last gun loaded decides them; if no gun is loaded they keep their
    /// previous values, which start at 0.
    /// </summary>
    public float GunH;
    private float GunW;

    private GameObject WhiteRen;
    private GameObject BlackRen;

    public GameObject WhiteGun;
    public GameObject BlackGun;

    /// <summary>
    /// These hold a quarter of CamareSize on either side of 0, so CamareSize 10 gives -2.5 and 2.5.
    /// </summary>
    private float LeftGunX;
    private float RightGunX;

    /// <summary>
    /// These are the same x values InitGun gives the two static columns, so they depend on GunW and
    /// must be set after InitGun.
    /// </summary>
    public float LeftToGunX;
    public float RightToGunX;

    public bool isTouch;
    public FightCtrl_15()
    {
    }
    protected override void OnStart()
    {
        Init();
    }

    protected override void OnUpdate()
    {
        if (!this.isOver)
        {
            if (this.isTouch)
            {
                this.MoveRen();
            }
            if (this.Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
            {

            }
        }
    }

    public void PlayAnimation()
    {
        // Following is switched off and ToNomal cleared before the fight clip restarts from its
        // first frame on layer 0; CreateGun sets ToNomal back to true.
        BlackRen.transform.Find("RenBlack").GetComponent<GKtenfiveRenMgr>().isFllow = false;
        WhiteRen.transform.Find("RenWhite").GetComponent<GKtenfiveRenMgr>().isFllow = false;
        WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().SetBool("ToNomal", false);
        BlackRen.transform.Find("RenBlack").GetComponent<Animator>().SetBool("ToNomal", false);

        BlackRen.transform.Find("RenBlack").GetComponent<Animator>().Play("GK4RenFight", 0, 0f);
        WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().Play("GK4RenFight", 0, 0f);
    }

    public void AfterFightAnimation()
    {
        AddScore();
        BlackGun.GetComponent<GKtenfiveGunMgr>().DownGun();
        WhiteGun.GetComponent<GKtenfiveGunMgr>().DownGun();
    }

    public override void Over()
    {
        base.Over();
        WhiteGun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = false;
        // Clearing isTouch stops MoveRen from reacting to presses once the round is over.
        this.isTouch = false;
        this.ShakeCamare(0);
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        // The pair leaves m_showShopHideObj before it is destroyed. A full restart reruns Init,
        // which also resets the speed and rebuilds the static columns. A partial restart only
        // recreates the moving pair and the Ren and reopens input.
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);

        if (a_initData == true)
        {
            Destroy(WhiteGun);
            Destroy(BlackGun);
            Destroy(WhiteRen);
            Destroy(BlackRen);
            Init();
        }
        else
        {
            Destroy(WhiteGun);
            Destroy(BlackGun);
            Destroy(WhiteRen);
            Destroy(BlackRen);
            CreateGunAndRen();
            this.isOver = false;
            this.isTouch = true;
        }
    }

    protected override void InitRenPos()
    {
        LeftPosX = -SingleClass<GameInit>.Instance.GKfourRenX;
        RightPosX = SingleClass<GameInit>.Instance.GKfourRenX;
    }

    private void InitGunPos()
    {
        LeftGunX = -SingleClass<GameInit>.Instance.CamareSize * 0.25f;
        RightGunX = SingleClass<GameInit>.Instance.CamareSize * 0.25f;
    }

    private void InitGunToPos()
    {
        LeftToGunX = SingleClass<GameInit>.Instance.GKfourGunChaZhi - GunW * 0.5f;
        RightToGunX = GunW * 0.5f - SingleClass<GameInit>.Instance.GKfourGunChaZhi;
    }

    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);
        // InitGun must precede InitGunToPos, which reads GunW. InitGunPos must precede
        // CreateGunAndRen, which places the pair at LeftGunX and RightGunX.
        GunUpDownSpeed = SingleClass<GameInit>.Instance.GKfourGunUpDownSpeedInit;
        InitRenPos();
        InitGunPos();
        InitGun();
        InitGunToPos();
        CreateGunAndRen();
        this.isOver = false;
        this.isTouch = true;
    }

    private void InitGun()
    {
        string theGunStr = string.Empty;
        float theStartX = 0f;
        // Builds two columns of GKfourGunNum guns. Colours alternate by row and the two columns
        // are opposite, so each row holds one of each: column 0 runs black, white, black, and
        // column 1 runs white, black, white.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < SingleClass<GameInit>.Instance.GKfourGunNum; i++)
            {
                if (i % 2 == 0)
                {
                    if (j == 0)
                    {
                        theGunStr = "GunBlack";
                    }
                    else if (j == 1)
                    {
                        theGunStr = "GunWhite";
                    }
                }
                else
                {
                    if (j == 0)
                    {
                        theGunStr = "GunWhite";
                    }
                    else if (j == 1)
                    {
                        theGunStr = "GunBlack";
                    }
                }



                var gun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, theGunStr, "GK" + gkid.ToString());
                // These guns stay still: GunState 1, no movement, a solid collider and no
                // Rigidbody2D. No field keeps them; they are reachable only through
                // ParentTransform.
                gun.GetComponent<GKtenfiveGunMgr>().GunState = 1;
                gun.GetComponent<GKtenfiveGunMgr>().isMove = false;
                gun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = false;
                gun.GetComponent<BoxCollider2D>().isTrigger = false;
                Destroy(gun.GetComponent<Rigidbody2D>());
                gun.transform.parent = ParentTransform;

                GunH = gun.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                GunW = gun.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

                // Column 0 sits at GKfourGunChaZhi - GunW/2 and column 1 at the negative of that.
                // The white guns of column 0 and the black guns of column 1 are mirrored by a -1 x
                // scale.
                if (j == 0)
                {
                    theStartX = SingleClass<GameInit>.Instance.GKfourGunChaZhi - GunW * 0.5f;
                    if (theGunStr == "GunWhite")
                    {
                        gun.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                }
                else if (j == 1)
                {
                    theStartX = GunW * 0.5f - SingleClass<GameInit>.Instance.GKfourGunChaZhi;
                    if (theGunStr == "GunBlack")
                    {
                        gun.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                }


                // Rows stack upward from y = 0, so with a GunH of 1 the centres are at 0.5, 1.5,
                // 2.5 and so on.
                gun.transform.localPosition = new Vector3(theStartX, GunH * 0.5f + i * GunH, 0);
            }
        }

    }

    private void CreateGunAndRen()
    {
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);
        WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenWhite", "GK" + gkid.ToString());
        BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenBlack", "GK" + gkid.ToString());
        WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunWhite", "GK" + gkid.ToString());
        BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunBlack", "GK" + gkid.ToString());

        UIRootOverCtrl.Instance.m_showShopHideObj.Add(WhiteGun);
        UIRootOverCtrl.Instance.m_showShopHideObj.Add(BlackGun);

        // The first pair always starts unmirrored, with white on the right and black on the left.
        // The white gun's height is random between GKfourWhiteGunHmin and GKfourWhiteGunHmax,
        // while the black gun sits at 0.
        WhiteGun.GetComponent<GKtenfiveGunMgr>().GunState = 0;
        WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Right;
        BlackGun.GetComponent<GKtenfiveGunMgr>().GunState = 0;
        BlackGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Left;
        WhiteGun.transform.localPosition = new Vector3(RightGunX,
            UnityEngine.Random.Range(SingleClass<GameInit>.Instance.GKfourWhiteGunHmin, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
        BlackGun.transform.localPosition = new Vector3(LeftGunX, 0);
        // Each Ren is placed at its gun's Renpos child, and WhiteRenPos and BlackRenPos record the
        // matching sides.
        WhiteRen.transform.localPosition = WhiteGun.transform.Find("Renpos").position;
        BlackRen.transform.localPosition = BlackGun.transform.Find("Renpos").position;

        WhiteRenPos = PostionType.Right;
        BlackRenPos = PostionType.Left;
    }

    public void CreateGun()
    {
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(WhiteGun);
        UIRootOverCtrl.Instance.m_showShopHideObj.Remove(BlackGun);
        // The check runs before the new pair loads, so any drop of ParentTransform happens first.
        CheckGunPosY();
        WhiteGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunWhite", "GK" + gkid.ToString());
        BlackGun = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "GunBlack", "GK" + gkid.ToString());
        UIRootOverCtrl.Instance.m_showShopHideObj.Add(WhiteGun);
        UIRootOverCtrl.Instance.m_showShopHideObj.Add(BlackGun);
        WhiteGun.GetComponent<GKtenfiveGunMgr>().GunState = 0;
        BlackGun.GetComponent<GKtenfiveGunMgr>().GunState = 0;
        WhiteGun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = false;
        BlackGun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = false;

        var whiteGunX = 0f;
        var blackGunX = 0f;

        // Random.Range(0, 2) yields 0 or 1. A 0 puts white on the left and black on the right,
        // both mirrored; a 1 keeps the layout of the first pair.
        var whiteSide = UnityEngine.Random.Range(0, 2);
        if (whiteSide == 0)
        {
            WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Left;
            BlackGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Right;
            whiteGunX = LeftGunX;
            blackGunX = RightGunX;
            WhiteGun.transform.localScale = new Vector3(-1f, 1f, 1f);
            BlackGun.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (whiteSide == 1)
        {
            WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Right;
            BlackGun.GetComponent<GKtenfiveGunMgr>().GunPostionType = PostionType.Left;
            whiteGunX = RightGunX;
            blackGunX = LeftGunX;
        }

        WhiteGun.transform.localPosition = new Vector3(whiteGunX,
            UnityEngine.Random.Range(SingleClass<GameInit>.Instance.GKfourWhiteGunHmin, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
        BlackGun.transform.localPosition = new Vector3(blackGunX, 0);

        WhiteRen.transform.Find("RenWhite").GetComponent<Animator>().SetBool("ToNomal", true);
        BlackRen.transform.Find("RenBlack").GetComponent<Animator>().SetBool("ToNomal", true);

        var theBlackRenTargetPos = new Vector3();
        var theWhiteRenTargetPos = new Vector3();
        // The white Ren always heads for the right-hand gun and the black Ren for the left-hand
        // one, whatever that gun's colour, so when white is on the left the targets swap.
        if (WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType == PostionType.Right)
        {
            theWhiteRenTargetPos = WhiteGun.transform.Find("Renpos").position;
            theBlackRenTargetPos = BlackGun.transform.Find("Renpos").position;
        }
        else if (WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType == PostionType.Left)
        {
            theWhiteRenTargetPos = BlackGun.transform.Find("Renpos").position;
            theBlackRenTargetPos = WhiteGun.transform.Find("Renpos").position;
        }
        WhiteRen.transform.Find("RenWhite").GetComponent<GKtenfiveRenMgr>().GoMoveToGun(theWhiteRenTargetPos);
        BlackRen.transform.Find("RenBlack").GetComponent<GKtenfiveRenMgr>().GoMoveToGun(theBlackRenTargetPos);
    }

    private void ChangeRenDirection()
    {
    }

    private void AddScore()
    {
        Score++;
        SclorLabel.text = Score.ToString();
        ChangeGunDownSpeed();
    }

    private void ChangeGunDownSpeed()
    {
        // Every fifth point adds GKfourGunDownUpSpeedPerAdd while the speed is under the max.
        // Because the check comes before the add, the last step can pass the max: with a start of
        // 1.0, a step of 0.3 and a max of 2.0, the speed goes 1.3, 1.6, 1.9, then 2.2 at score 20,
        // and stops there.
        if (GunUpDownSpeed < SingleClass<GameInit>.Instance.GKfourGunUpDownSpeedMax && Score % 5 == 0)
        {
            GunUpDownSpeed = GunUpDownSpeed + SingleClass<GameInit>.Instance.GKfourGunDownUpSpeedPerAdd;
        }
    }

    public void CheckGunPosY()
    {
        // Once Score exceeds AllMoveDownScore - 14, each call drops ParentTransform by one GunH
        // and resets its x to 0. With AllMoveDownScore 30, this starts at score 17.
        if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore - 14)
        {
            ParentTransform.localPosition = new Vector3(0, ParentTransform.localPosition.y - GunH);
        }
    }

    private void MoveRen()
    {
        if (InputManager.GetMouseButtonDown(0))
        {
            // Only a press with TouchTimes at 0 plays ha2 and moves both guns. A press while
            // TouchTimes is nonzero just resets it, so that press does nothing and the next one
            // acts.
            if (TouchTimes == 0)
            {
                SingleClass<MusicMgr>.Instance.PlayMusci(WhiteRen, "ha2");
                WhiteGun.GetComponent<GKtenfiveGunMgr>().Move(0);
                BlackGun.GetComponent<GKtenfiveGunMgr>().Move(0);
            }
            else
            {
                TouchTimes = 0;
            }
        }
    }

    private void FarFightCamare()
    {
        if (FightCamera.GetComponent<Camera>().orthographicSize < Camera.main.orthographicSize * SingleClass<GameInit>.Instance.CameraFarMax)
        {
            FightCamera.GetComponent<Camera>().orthographicSize = FightCamera.GetComponent<Camera>().orthographicSize + 0.005f;
        }
    }
}
