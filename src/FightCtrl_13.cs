/*
 * Alternates play between two sub-controllers added to the same GameObject, a FightCtrl_2 and a
 * FightCtrl_3, switching when the score reaches a randomly drawn target. NowType picks the active
 * one. Go makes that one current, registers it as The_fightCtrl on the object named FightCtrl, and
 * hands the Ren position over from the other. AddScore raises isWillChangeNowType at the target. A
 * call to GoChange then sets isCanChangeNowType, and the next OnUpdate flips NowType and calls Go
 * again. Over and OnClearGameScene forward to whichever sub-controllers exist.
 */
using System.Collections;
using UnityEngine;

public class FightCtrl_13 : FightBase
{
    /// <summary>
    /// A value of -1 runs FightCtrl_2 and 1 runs FightCtrl_3; ChangeNowType only negates it, so it
    /// stays at one of the two.
    /// </summary>
    private int NowType = -1;
    private FightCtrl_2 fightCtrl_2;
    private FightCtrl_3 fightCtrl_3;
    public bool isCanChangeNowType;
    public bool isWillChangeNowType;
    public int NextChangeScore;
    /// <summary>
    /// RenH of FightCtrl_2, saved when FightCtrl_2 is first set up without a FightCtrl_3; half of
    /// it offsets the Ren height at each hand-off.
    /// </summary>
    private float GKtwoRenH;
    public FightCtrl_13()
    {
    }

    protected override void OnStart()
    {
        Init();
        Go();
    }

    protected override void OnUpdate()
    {
        if (this.isCanChangeNowType)
        {
            this.ChangeNowType();
        }
    }

    /// <summary>
    /// The Type argument is ignored, and base.Init always gets 0.
    /// </summary>
    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);
        this.NowType = -1;
        this.isCanChangeNowType = false;
        this.isWillChangeNowType = false;
        this.isOver = false;
    }

    public void ChangeNowType()
    {
        // Clearing both flags first stops OnUpdate from switching again on the next frame.
        this.isCanChangeNowType = false;
        this.isWillChangeNowType = false;
        this.NowType = -this.NowType;
        this.Go(0);
    }

    public override void Go(int type = 0)
    {
        if (this.NowType == -1)
        {
            // The int draw excludes the max and is rounded down to a multiple of 3; a draw of 10
            // with Score 4 gives 10 - 1 + 4 = 13.
            var GKRandAdd = UnityEngine.Random.Range(SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMin, SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMax);
            this.NextChangeScore = GKRandAdd - GKRandAdd % 3 + this.Score;
        }
        else if (this.NowType == 1)
        {
            // Here the draw is rounded down to a multiple of 2 (11 gives 10), so the gap halves
            // exactly into WillcreateTimes.
            var GKRandAdd2 = UnityEngine.Random.Range(SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMin, SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMax);
            this.NextChangeScore = GKRandAdd2 - GKRandAdd2 % 2 + this.Score;
        }
        if (this.NowType == -1)
        {
            if (this.fightCtrl_2 == null)
            {
                SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen = 3;
                SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
                this.fightCtrl_2 = this.gameObject.AddComponent<FightCtrl_2>();
                this.fightCtrl_2.Score = this.Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = this.fightCtrl_2;
                // With no FightCtrl_3 this is a fresh start, using Init type 0 and saving RenH.
                // Otherwise type 1 is used and the Ren is rebuilt half a RenH above FightCtrl_3's
                // white Ren, whose position is read before that Ren is destroyed.
                if (this.fightCtrl_3 == null)
                {
                    this.fightCtrl_2.Init(2, 0);
                    this.GKtwoRenH = this.fightCtrl_2.RenH;
                }
                else
                {
                    this.fightCtrl_2.Init(2, 1);
                    this.fightCtrl_2.CreateRen(this.fightCtrl_3.WhiteRen.transform.localPosition.y + this.GKtwoRenH * 0.5f);
                    this.fightCtrl_3.DestroyRen();
                    this.fightCtrl_3.isCurrModol = false;
                }
                this.fightCtrl_2.isCurrModol = true;
                this.fightCtrl_2.willCreateTimes_jishu = 0;
                this.fightCtrl_2.WillcreateTimes = this.NextChangeScore - this.Score;
                // Only a first start checks InFightType, and other values start nothing; a
                // returning FightCtrl_2 always uses Go(2).
                if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
                {
                    this.fightCtrl_2.Go(1);
                }
                else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
                {
                    this.fightCtrl_2.GoDeleaGo(1);
                }
            }
            else
            {
                this.fightCtrl_2.Score = this.Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = this.fightCtrl_2;
                if (this.fightCtrl_3 != null)
                {
                    this.fightCtrl_2.CreateRen(this.fightCtrl_3.WhiteRen.transform.localPosition.y + this.GKtwoRenH * 0.5f);
                    this.fightCtrl_3.DestroyRen();
                    this.fightCtrl_3.isCurrModol = false;
                }
                this.fightCtrl_2.isCurrModol = true;
                this.fightCtrl_2.willCreateTimes_jishu = 0;
                this.fightCtrl_2.WillcreateTimes = this.NextChangeScore - this.Score;
                this.fightCtrl_2.Go(2);
            }
        }
        else if (this.NowType == 1)
        {
            if (this.fightCtrl_3 == null)
            {
                SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
                this.fightCtrl_3 = this.gameObject.AddComponent<FightCtrl_3>();
                this.fightCtrl_3.Score = this.Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = this.fightCtrl_3;
                if (this.fightCtrl_2 == null)
                {
                    this.fightCtrl_3.Init(3, 0);
                }
                else
                {
                    // Mirrors the hand-off above, placing the new Ren half a RenH below
                    // FightCtrl_2's white Ren.
                    this.fightCtrl_3.Init(3, 1);
                    this.fightCtrl_3.CreateOneRen(this.fightCtrl_2.WhiteRen.transform.localPosition.y - this.GKtwoRenH * 0.5f);
                    this.fightCtrl_2.DestroyRen();
                    this.fightCtrl_2.isCurrModol = false;
                }
                this.fightCtrl_3.isCurrModol = true;
                this.fightCtrl_3.willCreateTimes_jishu = 0;
                // Half the gap, so a gap of 10 gives 5.
                this.fightCtrl_3.WillcreateTimes = (this.NextChangeScore - this.Score) / 2;
                this.fightCtrl_3.Go(1);
            }
            else
            {
                this.fightCtrl_3.Score = this.Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = this.fightCtrl_3;
                if (this.fightCtrl_2 != null)
                {
                    this.fightCtrl_3.CreateOneRen(this.fightCtrl_2.WhiteRen.transform.localPosition.y - this.GKtwoRenH * 0.5f);
                    this.fightCtrl_2.DestroyRen();
                    this.fightCtrl_2.isCurrModol = false;
                }
                this.fightCtrl_3.isCurrModol = true;
                this.fightCtrl_3.willCreateTimes_jishu = 0;
                this.fightCtrl_3.WillcreateTimes = (this.NextChangeScore - this.Score) / 2;
                this.fightCtrl_3.Go(2);
            }
        }
    }

    public void AddScore(int theScore)
    {
        // Only an exact match with NextChangeScore raises the flag; the switch itself waits for
        // GoChange and the next OnUpdate.
        this.Score += theScore;
        if (this.NowType == 1)
        {
            if (this.Score == this.NextChangeScore)
            {
                this.isWillChangeNowType = true;
            }
        }
        else if (this.NowType == -1 && this.Score == this.NextChangeScore)
        {
            this.isWillChangeNowType = true;
        }
    }

    public void GoChange()
    {
        this.isCanChangeNowType = true;
    }

    public override void Over()
    {
        base.Over();

        if (this.fightCtrl_2 != null)
        {
            this.fightCtrl_2.TheOver();
        }

        if (this.fightCtrl_3 != null)
        {
            this.fightCtrl_3.TheOver();
        }
        this.ShakeCamare(0);
    }

    public override void OnClearGameScene()
    {
        if (this.fightCtrl_2 != null)
        {
            this.fightCtrl_2.OnClearGameScene();
        }
        if (this.fightCtrl_3 != null)
        {
            this.fightCtrl_3.OnClearGameScene();
        }



    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        // A full restart calls TheAgain, destroys both sub-controllers and rebuilds through TheGo;
        // a partial one resets only the one NowType selects.
        if (a_initData == true)
        {
            if (fightCtrl_2 != null)
            {
                fightCtrl_2.TheAgain(a_initData);
                Destroy(fightCtrl_2);
                fightCtrl_2 = null;
            }
            if (fightCtrl_3 != null)
            {
                fightCtrl_3.TheAgain(a_initData);
                Destroy(fightCtrl_3);
                fightCtrl_3 = null;
            }
            StartCoroutine(TheGo());
        }
        else
        {
            if (this.NowType == -1)
            {
                this.fightCtrl_2.TheAgain(a_initData);
            }
            else if (this.NowType == 1)
            {
                this.fightCtrl_3.TheAgain(a_initData);
            }
        }
    }

    IEnumerator TheGo()
    {
        // Unity carries out Destroy at the end of the frame, so the wait lets the old components
        // go before Go adds new ones. OneGo makes the new FightCtrl_2 start with Go(1).
        yield return new WaitForSeconds(0.1f);
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        this.Init();
        this.Go();
    }
}
