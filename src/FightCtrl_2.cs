/*
 * Runs a two-character tower level. Bricks fall one at a time into left, center or right columns,
 * and each tap rotates the white and black characters through three column arrangements. OnStart
 * or Again calls Init, which builds the starting brick stack and the characters. Go then starts a
 * repeating Invoke of CreateKuai, which spawns a brick and reschedules itself through Go. Each
 * Addscore call raises the score, retunes the spawn interval and fall speed from the level data,
 * and above AllMoveDownScore lowers the stack once per row while FixedUpdate widens the camera.
 * Over, TheOver, Again and TheAgain stop, reset or resume this loop, and in the MGk type, scores
 * and losses are also passed to the controller on the FightCtrl object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightCtrl_2 : FightBase
{
    public GameObject WhiteRen;
    /// <summary>
    /// Kuai holds only the most recently spawned brick; each CreateKuai call overwrites it.
    /// </summary>
    private GameObject BlackRen, Kuai;
    /// <summary>
    /// Brick sprite height and width, read from a brick's sprite bounds. KuaiH is the unit for
    /// every vertical step: stack rows, character height on the stack and the per-row lowering of
    /// ParentTransform.
    /// </summary>
    public float KuaiH,KuaiW;
    public float CenterPosX;
    /// <summary>
    /// Seconds until the next CreateKuai. Init sets it to 0.1, the first Go at score zero switches
    /// it to the level's CreateGunTimeInit, and ChangeKuaiDownTime retunes it on every point.
    /// </summary>
    private float CreateKuaiTime = 0.05f;
    public int KuaiDownSpeed { get; private set; }
    /// <summary>
    /// Bag of column indexes not yet used. CreateKuai draws one at random and removes it, refilling
    /// 0, 1, 2 when empty, so a refilled bag spreads its next three bricks over all three columns.
    /// </summary>
    List<int> CreatedPos = new List<int>() { 0, 1, 2 };
    private bool isGo = false;//是否开始动，用于简陋的创建砖块的时间判断。
    public bool isCurrModol = true;
    /// <summary>
    /// In the MGk type, CreateKuai cancels spawning once willCreateTimes_jishu reaches this count.
    /// willCreateTimes_jishu counts spawned bricks and is lowered by clearCount when the scene is
    /// cleared.
    /// </summary>
    public int WillcreateTimes = 0;
    public int willCreateTimes_jishu = 0;
    /// <summary>
    /// Points scored by this controller alone; in MGk, ChangeKuaiDownTime uses it instead of Score
    /// for its thresholds.
    /// </summary>
    private int SelfScore=0;
    /// <summary>
    /// scoreInterval, lastScoreTime and scoreTime time each completed row above AllMoveDownScore,
    /// and zoomStep is the camera size to add per row; FarFightCamare reads scoreInterval and
    /// zoomStep.
    /// </summary>
    private float scoreInterval = 0;
    private float lastScoreTime = 0;
    private float scoreTime = 0;
    private float zoomStep = 0;
    /// <summary>
    /// Alternates between 1 and 2 so that taps play the white and black characters' voice clips in
    /// turn.
    /// </summary>
    private int nextVoice = 1;
    /// <summary>
    /// Init runs first so that the stack and characters exist. OneGo starts spawning at once, and
    /// DeleaGo starts it after a two-second wait.
    /// </summary>
    protected override void OnStart()
    {
        Init();
        if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
        {
            Go();
        }
        else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
        {
            StartCoroutine(DeleaGo(0));
        }
    }
    public void GoDeleaGo(int type)
    {
        StartCoroutine(DeleaGo(type));
    }
    IEnumerator DeleaGo(int type)
    {
        // isGo is set before the wait, so OnUpdate already accepts taps during the two seconds
        // before the first brick is scheduled.
        isGo = true;
        yield return new WaitForSeconds(2);
        Go(type);
    }
    protected override void OnUpdate()
    {
        if (isCurrModol)
        {
            if (!isOver)
            {
                if (isGo)
                {
                    MoveRen();
                }
                if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
                {

                }
            }
        }
    }
    private void FixedUpdate()
    {
        if(isCurrModol)
        {
            if(!isOver)
            {
                if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
                {
                    // scoreInterval and zoomStep stay zero until Addscore has run on both sides of
                    // AllMoveDownScore; this guard keeps FarFightCamare from dividing by a zero scoreInterval.
                    if (scoreInterval > 0 && zoomStep > 0)
                        FarFightCamare();
                }
            }
        }
    }
    /// <summary>
    /// 改变模式,变成流水线
    /// </summary>
    /// <returns></returns>
    private IEnumerator changeModol(int wchichFight)
    {
        // After half a second, flags the level-7 or level-13 controller on the FightCtrl object to
        // change type and calls its GoChange; any other id does nothing.
        yield return new WaitForSeconds(0.5f);
        if (wchichFight == 7)
        {
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).isWillChangeNowType = true;
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).GoChange();
        }
        else if (wchichFight == 13)
        {
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_13).isWillChangeNowType = true;
            (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_13).GoChange();
        }
    }
    /// <summary>
    /// 开始运动
    /// </summary>
    public override void Go(int type = 0)
    {
        // Invoke reads CreateKuaiTime here, before the branches below change it, so a new value
        // only takes effect for the brick after next. Because CreateKuai calls Go(0), this forms
        // the spawn loop; CancelInvoke in TheOver or CreateKuai ends it.
        if (!isOver)
        {
            Invoke("CreateKuai", CreateKuaiTime);
            // Type 0 resets the interval to CreateGunTimeInit only while Score is zero, type 1
            // resets it at any score, and any other type keeps the current value.
            if (type == 0)
            {
                if (Score == 0)
                {
                    CreateKuaiTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;
                }
            }
            else if (type == 1)
            {
                CreateKuaiTime = theGkDate.TheGkDates[Datteid].CreateGunTimeInit;
            }
            else if (type == 2)
            {

            }
        }

    }
    /// <summary>
    /// 输了
    /// </summary>
    public override void Over()
    {
        // NGk ends the round here: base handling, sleeping the falling bricks, stopping spawns and
        // shaking the camera. MGk only marks this part over and passes the loss to the controller
        // on FightCtrl. Any other type does nothing.
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
            base.Over();
            TheOver();
            ShakeCamare(0);
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            isOver = true;
            GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl.Over();
        }
    }
    /// <summary>
    /// 输了
    /// </summary>
    public void TheOver()
    {
        // Bricks still in KuaiState 0, the state CreateKuai gives a new brick, have their
        // rigidbodies put to sleep so they stop where they are, and then the spawn loop is
        // cancelled.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Zhuan");
        for (int i = 0; i < blocks.Length; i++)
        {
            if (blocks[i].GetComponent<GKtwoKuaiMgr>().KuaiState == 0)
            {
                blocks[i].GetComponent<Rigidbody2D>().Sleep();
            }
        }
        CancelInvoke("CreateKuai");
    }
    /// <summary>
    /// 清除游戏场景上的物件
    /// </summary>
    public override void OnClearGameScene()
    {
        base.OnClearGameScene();
        // Subtracts the base class's clearCount from the MGk spawn count, and takes over
        // GKtwoKuaiMgr's static column bag so the column rotation carries on from there.
        willCreateTimes_jishu = willCreateTimes_jishu - clearCount;
        CreatedPos.Clear();
        CreatedPos.AddRange(GKtwoKuaiMgr.CreatedPos);
    }
    /// <summary>
    /// 重新开始
    /// </summary>
    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        // A full restart removes the falling bricks (KuaiState 0), rebuilds through Init and
        // restarts spawning; otherwise TheAgain(false) resumes the round in place.
        base.Again(a_initData, a_clearGameScene);
        if (a_initData)
        {
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("Zhuan");
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].GetComponent<GKtwoKuaiMgr>().KuaiState == 0)
                {
                    Destroy(blocks[i]);
                }
            }
            Init();
            Go();

        }
        else
        {
            TheAgain(a_initData);
        }
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void TheAgain(bool a_initData)
    {
        // With a_initData set, every Zhuan-tagged brick is destroyed. Again never takes this path,
        // because it only calls TheAgain with false.
        if (a_initData)
        {
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("Zhuan");
            for (int i = 0; i < blocks.Length; i++)
            {
                Destroy(blocks[i]);
            }
        }
        else
        {
            // Resuming: falling bricks get IsContinue so they carry on. A brick in KuaiState 3
            // becomes the revive point for any Dead character, which is set back to Nomal and
            // placed half a brick above that brick's centre, on its top face. The brick then
            // returns to state 0.
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("Zhuan");
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].GetComponent<GKtwoKuaiMgr>().KuaiState == 0)
                {
                    blocks[i].GetComponent<GKtwoKuaiMgr>().IsContinue = true;
                }
                else if (blocks[i].GetComponent<GKtwoKuaiMgr>().KuaiState == 3)
                {
                    if (WhiteRen.GetComponent<GKtwoRenMgr>().fsmMgr.mNorStateEnum.Equals(RenAnimationState.Dead))
                    {
                        WhiteRen.GetComponent<GKtwoRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);
                        WhiteRen.transform.position = new Vector3(blocks[i].transform.position.x, blocks[i].transform.position.y + KuaiH / 2);
                        blocks[i].GetComponent<GKtwoKuaiMgr>().IsContinue = true;
                    }
                    if (BlackRen.GetComponent<GKtwoRenMgr>().fsmMgr.mNorStateEnum.Equals(RenAnimationState.Dead))
                    {
                        BlackRen.GetComponent<GKtwoRenMgr>().fsmMgr.ChangeState(RenAnimationState.Nomal);
                        BlackRen.transform.position = new Vector3(blocks[i].transform.position.x, blocks[i].transform.position.y + KuaiH / 2);
                        blocks[i].GetComponent<GKtwoKuaiMgr>().IsContinue = true;
                    }
                    ChangeRenDirection();//重生的角色移动
                    blocks[i].GetComponent<GKtwoKuaiMgr>().KuaiState = 0;
                }
            }
            // isOver must be cleared before the spawn loop restarts, because CreateKuai's Go(0)
            // and MoveRen both check it.
            isOver = false;
            isGo = true;
            Invoke("CreateKuai", CreateKuaiTime);
        }
    }
    /// <summary>
    /// 设置两个角色的初始位置
    /// </summary>
    protected override void InitRenPos()
    {
        // The side columns sit symmetrically at ±RenX from the level data; CenterPosX is a
        // separate public value.
        LeftPosX = -theGkDate.TheGkDates[Datteid].RenX;
        RightPosX = theGkDate.TheGkDates[Datteid].RenX;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(int TheGkId = 0, int Type = 0)
    {
        // Clears both the local and the static column bags, so CreateKuai's first draw refills 0,
        // 1, 2. Only Type 0 builds the starting stack and characters; other types leave both
        // character fields null.
        base.Init(TheGkId);
        WhiteRen = null;
        BlackRen = null;
        CreatedPos.Clear();
        GKtwoKuaiMgr.CreatedPos.Clear();
        CreateKuaiTime = 0.1f;
        KuaiDownSpeed = (int)theGkDate.TheGkDates[Datteid].InitDownSpeed;
        InitRenPos();
        willCreateTimes_jishu = 0;
        if (Type == 0)
        {
            InitKuai();
            CreateRen();
        }
        isOver = false;
        isGo = false;
    }
    /// <summary>
    /// 创建前4块砖块作为人物的初始平台
    /// </summary>
    private void InitKuai()
    {
        for (int i = 0; i < SingleClass<GameInit>.Instance.GKTwoKuaiNum; i++)
        {
            // Random.Range with int arguments excludes its upper bound, so the prefab is Zhuan1 to
            // Zhuan5.
            int KuaiType = Random.Range(1, 6);
            string KuaiName = "Zhuan" + KuaiType.ToString();
            GameObject block = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, KuaiName, "GK" + gkid);
            // Starting bricks lose their Rigidbody2D so they stay put as a platform, and KuaiState
            // 1 keeps them out of the state-0 handling in TheOver, Again and TheAgain.
            Destroy(block.GetComponent<Rigidbody2D>());
            block.GetComponent<GKtwoKuaiMgr>().KuaiState = 1;
            block.transform.parent = ParentTransform;
            KuaiH = block.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            KuaiW = block.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            float posx = 0;
            float posy = 0;
            // Bricks fill rows of GKtwoKuaiNumPerCen: index 0 is left, 1 is center and 2 is right,
            // and any other remainder keeps x at 0.
            switch (i % SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen)
            {
                case 0:
                    posx = LeftPosX;
                    break;
                case 1:
                    posx = CenterPosX;
                    break;
                case 2:
                    posx = RightPosX;
                    break;
                default:
                    break;
            }
            // Example with 3 per row: brick 4 goes to the center column in row 4/3 = 1, at y =
            // KuaiH/2 + KuaiH = 1.5 × KuaiH.
            posy = KuaiH / 2 + i / SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen * KuaiH;
            block.transform.localPosition = new Vector3(posx, posy);
        }
    }
    /// <summary>
    /// 创建角色，有边界的第一次创建角色的Y位置是特殊的。
    /// </summary>
    /// <param name="RenY"></param>
    public void CreateRen(float RenY = 0)
    {
        WhiteRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenWhite", "GK" + gkid);
        BlackRen = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, "RenBlack", "GK" + gkid);
        RenH = WhiteRen.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        // Characters stand on top of the stack. Score plus GKTwoKuaiNum bricks, divided into rows,
        // gives the stack height in bricks, and RenH/2 sits the sprite on it. Example: Score 2, 4
        // starting bricks, 3 per row gives 6/3 = 2 rows, so y = RenH/2 + 2 × KuaiH.
        RenInitPosy = RenH / 2 + (Score + SingleClass<GameInit>.Instance.GKTwoKuaiNum) / SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen * KuaiH;
        // A non-zero RenY overrides this height and takes both starting columns from GameInit;
        // zero keeps the computed height and the current columns.
        if (RenY != 0)
        {
            WhiteRenPos = SingleClass<GameInit>.Instance.GKWhiteRenInitPos;
            BlackRenPos = SingleClass<GameInit>.Instance.GKBlackRenInitPos;
            RenInitPosy = RenY;
        }
        ChangeRenDirection();

        WhiteRen.transform.parent = ParentTransform;
        BlackRen.transform.parent = ParentTransform;
        // Only Left maps to LeftPosX; any other position, Center included, places the character at
        // RightPosX.
        WhiteRen.transform.localPosition = new Vector3(WhiteRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy, 0);
        BlackRen.transform.localPosition = new Vector3(BlackRenPos == PostionType.Left ? LeftPosX : RightPosX, RenInitPosy, 0);
    }
    /// <summary>
    ///  销毁两个角色
    /// </summary>
    public void DestroyRen()
    {
        Destroy(WhiteRen);
        Destroy(BlackRen);
    }
    /// <summary>
    /// 加分
    /// </summary>
    public void Addscore()
    {
        Score++;
        SelfScore++;
        SclorLabel.text = Score.ToString();
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            // Only level ids 7 and 13 are forwarded; each gets one point, and if it has a pending
            // type change, its GoChange is also called.
            if (SingleClass<GameInit>.Instance.NowGKid == 7)
            {
                (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).AddScore(1);
                if ((GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).isWillChangeNowType)
                {
                    (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_7).GoChange();
                }
            }
            else if (SingleClass<GameInit>.Instance.NowGKid == 13)
            {
                (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_13).AddScore(1);
                if ((GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_13).isWillChangeNowType)
                {
                    (GameObject.Find("FightCtrl").GetComponent<FightCtrol>().fightCtrl as FightCtrl_13).GoChange();
                }
            }
        }
        ChangeKuaiDownTime();
        ChangeKuaiDownSpeed();
        if (Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
        {
            // Every GKtwoKuaiNumPerCen points completes a row, so above AllMoveDownScore the stack
            // is lowered once per row.
            if (Score % SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen == 0)
            {
                // scoreInterval is the time taken by the last full row (GKtwoKuaiNumPerCen points);
                // lastScoreTime is first set on the last score at or below AllMoveDownScore, so the first measured
                // row starts there.
                scoreTime = Time.time;
                scoreInterval = scoreTime - lastScoreTime;
                lastScoreTime = scoreTime;
                CheckRenPosY();

            }
        }
        else//Score <= SingleClass<GameInit>.Instance.AllMoveDownScore
        {
            // Spreads the total zoom-out, mainCamareSize × (CameraFarMax − 1), over steps of three
            // points up to a score of 200. Example: size 5, CameraFarMax 1.6, AllMoveDownScore 17
            // and 3 starting bricks give 3 / (180/3) = 0.05 per step.
            zoomStep = (mainCamareSize * SingleClass<GameInit>.Instance.CameraFarMax - mainCamareSize) / ((200 - SingleClass<GameInit>.Instance.AllMoveDownScore - SingleClass<GameInit>.Instance.GKTwoKuaiNum) / 3);// camare.ortho当前变化量是zoomStep/（目标scoreInterval/0.02）
            lastScoreTime = Time.time;
        }
    }
    /// <summary>
    /// 修改砖块下落间隔时间
    /// </summary>
    private void ChangeKuaiDownTime()
    {
        // ToShowScore stays 0 for any type other than NGk and MGk, so only a negative threshold
        // below could match.
        int ToShowScore = 0;
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.NGk)
        {
            ToShowScore = Score;
        }
        else if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            ToShowScore = SelfScore;
        }
        // Steps the interval by CreateGunTimePreAdd while it is above CreateGunTimeMin. If a step
        // lands at or below the minimum, the next call sets it exactly to CreateGunTimeMin.
        if (CreateKuaiTime > theGkDate.TheGkDates[Datteid].CreateGunTimeMin)
        {
            CreateKuaiTime = CreateKuaiTime + theGkDate.TheGkDates[Datteid].CreateGunTimePreAdd;
        }
        else
        {
            CreateKuaiTime = theGkDate.TheGkDates[Datteid].CreateGunTimeMin;
        }

        // Thresholds are scanned from last to first, and the first one the score exceeds picks the
        // same index from CreateGunTimeChang, overriding the step above. Example: thresholds 10,
        // 20, 30 with times 0.8, 0.6, 0.4 and score 25 give 0.6; a score of 10 or less matches
        // nothing.
        ArrayList CreateGunTimeChangeScoreArr = SingleClass<DrunkerFun>.Instance.StringToArrayList(theGkDate.TheGkDates[Datteid].CreateGunTimeChangScore, CovertDataType.Num);
        for (int i = CreateGunTimeChangeScoreArr.Count - 1; i > -1; i--)
        {
            if (ToShowScore > (int)CreateGunTimeChangeScoreArr[i])
            {
                CreateKuaiTime = (float)SingleClass<DrunkerFun>.Instance.StringToArrayList(theGkDate.TheGkDates[Datteid].CreateGunTimeChang, CovertDataType.Float)[i];
                break;
            }
        }

    }
    /// <summary>
    /// 修改砖块下落速度
    /// </summary>
    private void ChangeKuaiDownSpeed()
    {
        // Grows by DownSpeedPerAdd, cast to int, while below DownSpeedMax; the last step can pass
        // the maximum, so 9 + 2 with max 10 gives 11, and growth then stops.
        if (KuaiDownSpeed < theGkDate.TheGkDates[Datteid].DownSpeedMax)
        {
            KuaiDownSpeed = KuaiDownSpeed + (int)theGkDate.TheGkDates[Datteid].DownSpeedPerAdd;
        }
    }
    /// <summary>
    /// 根据左右位置不同，改变角色朝向
    /// </summary>
    private void ChangeRenDirection()
    {
        // White on the left gets an x scale of −1 and black 1, and the reverse on the right; a
        // Center value changes neither.
        switch (WhiteRenPos)
        {
            case PostionType.Left:
                WhiteRen.transform.localScale = new Vector3(-1, 1, 1);
                BlackRen.transform.localScale = new Vector3(1, 1, 1);
                break;
            case PostionType.Right:
                WhiteRen.transform.localScale = new Vector3(1, 1, 1);
                BlackRen.transform.localScale = new Vector3(-1, 1, 1);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 创建砖块
    /// </summary>
    private void CreateKuai()
    {
        if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
        {
            if (SingleClass<GameInit>.Instance.GKType == (int)GkType.MGk)
            {
                // In MGk, the count is raised before each spawn, and the loop is cancelled once it
                // equals WillcreateTimes.
                if (willCreateTimes_jishu == WillcreateTimes)
                {
                    CancelInvoke("CreateKuai");
                    return;
                }
                willCreateTimes_jishu++;
            }

        }
        if (!isGo)
        {
            isGo = true;
        }
        // Go(0) queues the next call at once, so each spawn schedules its successor with the
        // current interval.
        Go(0);
        #region 创建砖块
        string KuaiName = "Zhuan" + Random.Range(1, 6).ToString();
        Kuai = SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.NoUI, KuaiName, "GK" + gkid);
        // Brick size is measured here when Init skipped InitKuai and KuaiH is still zero.
        if (KuaiH == 0)
        {
            KuaiH = Kuai.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            KuaiW = Kuai.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        }
        if (CreatedPos.Count == 0)
        {
            CreatedPos.Add(0);
            CreatedPos.Add(1);
            CreatedPos.Add(2);
        }
        int index = Random.Range(0, CreatedPos.Count);
        float posx = 0;
        // The mapping here is 0 left, 1 right and anything else center, unlike InitKuai's 0 left,
        // 1 center, 2 right; the raw index is stored as posType.
        int WhichPosType = CreatedPos[index];
        CreatedPos.RemoveAt(index);
        if (WhichPosType == 0)
        {
            posx = LeftPosX;
        }
        else if (WhichPosType == 1)
        {
            posx = RightPosX;
        }
        else
        {
            posx = CenterPosX;
        }

        Kuai.GetComponent<GKtwoKuaiMgr>().posType = (PostionType)WhichPosType;
        // Height is the FightCamera's orthographic half-height plus half a brick, set before the
        // brick is parented to RootTransform.
        Kuai.transform.localPosition = new Vector3(posx, GameObject.Find("FightCamera").GetComponent<Camera>().orthographicSize + KuaiH / 2);
        Kuai.GetComponent<GKtwoKuaiMgr>().KuaiState = 0;
        Kuai.transform.parent = RootTransform;

        #endregion        
    }
    /// <summary>
    /// 视屏传来的移动角色
    /// </summary>
    private void MoveRen()
    {
        // One move is made per press of button 0 through InputManager, and none after the round is
        // over.
        if (!isOver && InputManager.GetMouseButtonDown(0))
        {
            GoMoveRen();
        }
    }
    /// <summary>
    /// 更改单次触摸开关 移动角色
    /// </summary>
    private void GoMoveRen()
    {
        if (nextVoice == 1)
        {
            SingleClass<MusicMgr>.Instance.PlayMusci(WhiteRen, "ha1");
            nextVoice = 2;
        }
        else
        {
            SingleClass<MusicMgr>.Instance.PlayMusci(BlackRen, "ha2");
            nextVoice = 1;
        }


        // Taps cycle through three arrangements. From black left and white right, black moves to
        // the center. From black center and white right, black moves left and white to the center.
        // From black left and white center, white moves right, back to the first arrangement.
        // OldPos records each mover's starting column at its current height, and any other
        // arrangement moves nobody.
        if (BlackRenPos == PostionType.Left && WhiteRenPos == PostionType.Right)//黑色在左，白色在右
        {
            BlackRen.GetComponent<GKtwoRenMgr>().OldPos = new Vector3(LeftPosX, BlackRen.transform.localPosition.y);
            BlackRen.GetComponent<GKtwoRenMgr>().MoveRen(CenterPosX);
            BlackRenPos = PostionType.Center;
        }
        else if (BlackRenPos == PostionType.Center && WhiteRenPos == PostionType.Right)//黑色在中，白色在右
        {
            BlackRen.GetComponent<GKtwoRenMgr>().OldPos = new Vector3(CenterPosX, BlackRen.transform.localPosition.y);
            WhiteRen.GetComponent<GKtwoRenMgr>().OldPos = new Vector3(RightPosX, WhiteRen.transform.localPosition.y);
            BlackRen.GetComponent<GKtwoRenMgr>().ChangeDirection(true);
            BlackRen.GetComponent<GKtwoRenMgr>().MoveRen(LeftPosX);
            WhiteRen.GetComponent<GKtwoRenMgr>().MoveRen(CenterPosX);
            BlackRenPos = PostionType.Left;
            WhiteRenPos = PostionType.Center;
        }
        else if (BlackRenPos == PostionType.Left && WhiteRenPos == PostionType.Center)//黑左 白中
        {
            WhiteRen.GetComponent<GKtwoRenMgr>().OldPos = new Vector3(CenterPosX, WhiteRen.transform.localPosition.y);
            WhiteRen.GetComponent<GKtwoRenMgr>().ChangeDirection(true);
            WhiteRen.GetComponent<GKtwoRenMgr>().MoveRen(RightPosX);
            WhiteRenPos = PostionType.Right;
        }
        // TouchTimes is reset after every tap, whether or not a character moved.
        TouchTimes = 0;
    }
    /// <summary>
    /// 角色跳出边界时，修改角色位置，在砖块下落一定高度后处理
    /// </summary>
    private void CheckRenPosY()
    {
        // Lowers the stack's parent by one brick height and resets its x to 0, so the top row
        // returns to the height it had one row earlier.
        if(Score > SingleClass<GameInit>.Instance.AllMoveDownScore)
        ParentTransform.localPosition = new Vector3(0, ParentTransform.localPosition.y - KuaiH);
    }
    /// <summary>
    /// 让照相机拉远
    /// 0.08 广角单位，一步0.02秒(0.02凑的)
    /// </summary>
    private void FarFightCamare()
    {
        // Widening stops once the fight camera reaches the main camera's size times CameraFarMax;
        // the final step may pass that limit slightly.
        if (FightCamera.GetComponent<Camera>().orthographicSize < Camera.main.orthographicSize * SingleClass<GameInit>.Instance.CameraFarMax)
        {
            // Spreads one row's zoomStep over the physics steps in the last row's scoreInterval,
            // assuming a 0.02 s fixed step: 1.0 s gives 50 steps of zoomStep/50 each, so the full
            // zoomStep is reached by the time the next row lands.
            FightCamera.GetComponent<Camera>().orthographicSize = FightCamera.GetComponent<Camera>().orthographicSize + zoomStep / (scoreInterval / 0.02f);
        }
    }
}
