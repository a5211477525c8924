/*
 * Runs a level that alternates between FightCtrl_1 and FightCtrl_3 sub-controllers on this
 * GameObject. Go sets a score target and activates the current mode's controller, AddScore raises
 * a flag when the target is hit, and a GoChange call makes OnUpdate flip the mode. The target gap
 * is always even and both modes get half of it as their create count, and the WhiteRen height is
 * shifted by half of FightCtrl_1's RenH on each handover. Over, OnClearGameScene and Again forward
 * to whichever sub-controllers exist.
 */
using UnityEngine;
using System.Collections;

public class FightCtrl_9 : FightBase
{
    FightCtrl_1 fightCtrl_1;
    FightCtrl_3 fightCtrl_3;
    /// <summary>
    /// Set only by GoChange and consumed by the next OnUpdate.
    /// </summary>
    public bool isCanChangeNowType = false;
    /// <summary>
    /// Raised by AddScore on an exact hit of NextChangeScore; Init and ChangeNowType clear it.
    /// </summary>
    public bool isWillChangeNowType = false;
    /// <summary>
    /// -1 selects the FightCtrl_1 mode and 1 the FightCtrl_3 mode; negation flips between them.
    /// </summary>
    private int NowType = -1;
    public int NextChangeScore;
    /// <summary>
    /// FightCtrl_1's RenH, captured only when FightCtrl_1 is created with no FightCtrl_3 present,
    /// that is at the start of a run.
    /// </summary>
    float GKoneRenH;
    protected override void OnStart()
    {
        Init(0, 0);
        Go(0);
    }

    protected override void OnUpdate()
    {
        if (isCanChangeNowType)
        {
            ChangeNowType();
        }
    }

    /// <summary>
    /// Type is not forwarded; the base always gets 0, and the level restarts in the FightCtrl_1
    /// mode.
    /// </summary>
    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);
        NowType = -1;
        isCanChangeNowType = false;
        isWillChangeNowType = false;
        isOver = false;
    }

    public void ChangeNowType()
    {
        isCanChangeNowType = false;
        isWillChangeNowType = false;
        NowType = -NowType;
        Go();
    }

    public override void Go(int type = 0)
    {
        // Computed on every Go in both modes; integer Random.Range excludes the maximum and the
        // draw is rounded down to even, e.g. num 9 and Score 20 give NextChangeScore 28 and a
        // create count of 4.
        int num = Random.Range(SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMin, SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMax);
        NextChangeScore = (num - num % 2) + Score;

        if (NowType == -1)
        {
            // First entry into this mode adds the component, copies the score and makes it the
            // active controller on the FightCtrl object.
            if (fightCtrl_1 == null)
            {
                SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
                fightCtrl_1 = gameObject.AddComponent<FightCtrl_1>();
                fightCtrl_1.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_1;
                if (fightCtrl_3 == null)
                {
                    fightCtrl_1.Init(1);
                    GKoneRenH = fightCtrl_1.RenH;
                }
                else
                {
                    fightCtrl_1.Init(1, 1);
                    // Returning to FightCtrl_1 raises the height by half of RenH, e.g. WhiteRen y
                    // 80 and RenH 40 give 100; the height is read before DestroyRen removes the
                    // old Ren.
                    fightCtrl_1.CreateOneRen(fightCtrl_3.WhiteRen.transform.localPosition.y + GKoneRenH * 0.5f);
                    fightCtrl_3.DestroyRen();
                    fightCtrl_3.isCurrModol = false;
                }
                fightCtrl_1.isCurrModol = true;
                fightCtrl_1.willCreateTimes_jishu = 0;
                fightCtrl_1.WillcreateTimes = (NextChangeScore - Score) / 2;
                // With neither OneGo nor DeleaGo the controller is set up but not started.
                if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
                {
                    fightCtrl_1.Go(1);
                }
                else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
                {
                    fightCtrl_1.GoDeleaGo(1);
                }
            }
            else
            {
                // Re-entry reuses the component, skipping Init and starting with Go(2).
                fightCtrl_1.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_1;
                if (fightCtrl_3 != null)
                {
                    fightCtrl_1.CreateOneRen(fightCtrl_3.WhiteRen.transform.localPosition.y + GKoneRenH * 0.5f);
                    fightCtrl_3.DestroyRen();
                    fightCtrl_3.isCurrModol = false;
                }
                fightCtrl_1.isCurrModol = true;
                fightCtrl_1.willCreateTimes_jishu = 0;
                fightCtrl_1.WillcreateTimes = (NextChangeScore - Score) / 2;
                fightCtrl_1.Go(2);
            }

        }
        else if (NowType == 1)
        {
            if (fightCtrl_3 == null)
            {
                // The 3 is written to GameInit before the component is added.
                SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen = 3;
                SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
                fightCtrl_3 = gameObject.AddComponent<FightCtrl_3>();
                fightCtrl_3.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_3;
                if (fightCtrl_1 == null)
                {
                    fightCtrl_3.Init(3);
                }
                else
                {
                    fightCtrl_3.Init(3, 1);
                    // Lowers by half of RenH, e.g. y 100 and RenH 40 give 80, so a round trip
                    // returns to the starting height; GKoneRenH is set because fightCtrl_1
                    // existing here means it was created first in this run.
                    fightCtrl_3.CreateOneRen(fightCtrl_1.WhiteRen.transform.localPosition.y - GKoneRenH * 0.5f);
                    fightCtrl_1.DestroyRen();
                    fightCtrl_1.isCurrModol = false;
                }
                fightCtrl_3.isCurrModol = true;
                fightCtrl_3.willCreateTimes_jishu = 0;
                fightCtrl_3.WillcreateTimes = (NextChangeScore - Score) / 2;
                fightCtrl_3.Go(1);
            }
            else
            {
                fightCtrl_3.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_3;
                if (fightCtrl_1 != null)
                {
                    fightCtrl_3.CreateOneRen(fightCtrl_1.WhiteRen.transform.localPosition.y - GKoneRenH * 0.5f);
                    fightCtrl_1.DestroyRen();
                    fightCtrl_1.isCurrModol = false;
                }
                fightCtrl_3.isCurrModol = true;
                fightCtrl_3.willCreateTimes_jishu = 0;
                fightCtrl_3.WillcreateTimes = (NextChangeScore - Score) / 2;
                fightCtrl_3.Go(2);
            }
        }
    }

    /// <summary>
    /// The flag rises only on an exact hit; a gain that skips past NextChangeScore leaves it down.
    /// </summary>
    public void AddScore(int theScore)
    {
        Score = Score + theScore;
        if (NowType == 1)
        {
            if (Score == NextChangeScore)
            {
                isWillChangeNowType = true;
            }
        }
        else if (NowType == -1)
        {
            if (Score == NextChangeScore)
            {
                isWillChangeNowType = true;
            }
        }
    }

    /// <summary>
    /// The switch happens in the next OnUpdate, not during this call.
    /// </summary>
    public void GoChange()
    {
        isCanChangeNowType = true;
    }


    public override void OnClearGameScene()
    {
        if (fightCtrl_1 != null)
        {
            fightCtrl_1.OnClearGameScene();
        }
        if (fightCtrl_3 != null)
        {
            fightCtrl_3.OnClearGameScene();
        }
    }

    public override void Over()
    {
        base.Over();
        if (fightCtrl_1 != null)
        {
            fightCtrl_1.TheOver();
        }
        if (fightCtrl_3 != null)
        {
            fightCtrl_3.TheOver();
        }
        ShakeCamare();
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        if (a_initData)
        {

            // With data reset, each existing sub-controller is reset, destroyed and nulled so the
            // next Go recreates it.
            if (fightCtrl_1 != null)
            {
                fightCtrl_1.TheAgain(a_initData);
                Destroy(fightCtrl_1);
                fightCtrl_1 = null;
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
            // Otherwise only the current mode's controller restarts, and it must already exist.
            if (NowType == -1)
            {
                fightCtrl_1.TheAgain(a_initData);
            }
            else if (NowType == 1)
            {
                fightCtrl_3.TheAgain(a_initData);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect only after the frame, so the wait lets the old components go before
    /// Init and Go rebuild the FightCtrl_1 mode.
    /// </summary>
    IEnumerator TheGo()
    {
        yield return new WaitForSeconds(0.1f);
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        Init(0);
        Go();
    }
}
