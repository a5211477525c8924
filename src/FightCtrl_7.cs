/*
 * Runs a level that alternates between two sub-controllers, FightCtrl_1 and FightCtrl_2, both
 * added as components on this GameObject. Go draws a score target, creates or reuses the
 * controller for the current mode, makes it the active controller on the FightCtrl object and
 * passes it the other mode's WhiteRen height. AddScore raises a flag when the score hits the
 * target; a later GoChange call lets OnUpdate flip the mode and call Go again. Over,
 * OnClearGameScene and Again forward to whichever sub-controllers exist.
 */
using UnityEngine;
using System.Collections;

public class FightCtrl_7 : FightBase
{
    FightCtrl_1 fightCtrl_1;
    FightCtrl_2 fightCtrl_2;
    /// <summary>
    /// Set only by GoChange and consumed by the next OnUpdate, which performs the switch.
    /// </summary>
    public bool isCanChangeNowType = false;
    /// <summary>
    /// Raised by AddScore when the score lands exactly on NextChangeScore; Init and ChangeNowType
    /// clear it.
    /// </summary>
    public bool isWillChangeNowType = false;
    /// <summary>
    /// -1 selects the FightCtrl_1 mode and 1 the FightCtrl_2 mode; ChangeNowType flips it by
    /// negation, so no other value arises here.
    /// </summary>
    private int NowType = -1;
    public int NextChangeScore;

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
    /// The Type argument is not forwarded, so the base always gets 0; the level restarts in the
    /// FightCtrl_1 mode with both switch flags down.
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
        if (NowType == -1)
        {

            // Integer Random.Range excludes the maximum. The draw is rounded down to even so the
            // halved count below divides exactly, e.g. num 7 and Score 10 give NextChangeScore 16
            // and WillcreateTimes 3.
            int num = Random.Range(SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMin, SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMax);
            NextChangeScore = (num - num % 2) + Score;

        }
        else if (NowType == 1)
        {
            // Here the draw is rounded down to a multiple of 3, e.g. num 7 and Score 10 give 16,
            // and FightCtrl_2 receives the whole gap, 6, as its count.
            int num = Random.Range(SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMin, SingleClass<GameInit>.Instance.GKsevenChangeGameTypeScorMax);
            NextChangeScore = (num - num % 3) + Score;

        }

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
                if (fightCtrl_2 == null)
                {
                    fightCtrl_1.Init(1);
                }
                else
                {
                    // Coming from the other mode, Init gets 1 as its second argument and
                    // WhiteRen's y is read from the old controller before its Ren is destroyed, so
                    // the new one starts at the same height.
                    fightCtrl_1.Init(1, 1);
                    fightCtrl_1.CreateOneRen(fightCtrl_2.WhiteRen.transform.localPosition.y);
                    fightCtrl_2.DestroyRen();
                    fightCtrl_2.isCurrModol = false;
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
                if (fightCtrl_2 != null)
                {
                    fightCtrl_1.CreateOneRen(fightCtrl_2.WhiteRen.transform.localPosition.y);
                    fightCtrl_2.DestroyRen();
                    fightCtrl_2.isCurrModol = false;
                }
                fightCtrl_1.isCurrModol = true;
                fightCtrl_1.willCreateTimes_jishu = 0;
                fightCtrl_1.WillcreateTimes = (NextChangeScore - Score) / 2;
                fightCtrl_1.Go(2);
            }

        }
        else if (NowType == 1)
        {
            if (fightCtrl_2 == null)
            {
                SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen = 3;
                SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
                fightCtrl_2 = gameObject.AddComponent<FightCtrl_2>();
                fightCtrl_2.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_2;
                if (fightCtrl_1 == null)
                {
                    fightCtrl_2.Init(2);
                }
                else
                {
                    fightCtrl_2.Init(2, 1);
                    fightCtrl_2.CreateRen(fightCtrl_1.WhiteRen.transform.localPosition.y);
                    fightCtrl_1.DestroyRen();
                    fightCtrl_1.isCurrModol = false;
                }
                fightCtrl_2.isCurrModol = true;
                fightCtrl_2.willCreateTimes_jishu = 0;
                fightCtrl_2.WillcreateTimes = NextChangeScore - Score;
                fightCtrl_2.Go(1);
            }
            else
            {
                fightCtrl_2.Score = Score;
                GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_2;
                if (fightCtrl_1 != null)
                {
                    fightCtrl_2.CreateRen(fightCtrl_1.WhiteRen.transform.localPosition.y);
                    fightCtrl_1.DestroyRen();
                    fightCtrl_1.isCurrModol = false;
                }
                fightCtrl_2.isCurrModol = true;
                fightCtrl_2.willCreateTimes_jishu = 0;
                fightCtrl_2.WillcreateTimes = NextChangeScore - Score;
                fightCtrl_2.Go(2);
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
    /// The switch itself happens in the next OnUpdate, not during this call.
    /// </summary>
    public void GoChange()
    {
        isCanChangeNowType = true;
    }

    public override void Over()
    {
        base.Over();

        if (fightCtrl_1 != null)
        {
            fightCtrl_1.TheOver();
        }
        if (fightCtrl_2 != null)
        {
            fightCtrl_2.TheOver();
        }
        ShakeCamare();
    }

    public override void OnClearGameScene()
    {
        if (fightCtrl_1 != null)
        {
            fightCtrl_1.OnClearGameScene();
        }
        if (fightCtrl_2 != null)
        {
            fightCtrl_2.OnClearGameScene();
        }
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        if (a_initData)
        {

            // With data reset, each existing sub-controller is reset, destroyed and nulled so Go
            // recreates it from scratch.
            if (fightCtrl_1 != null)
            {
                fightCtrl_1.TheAgain(a_initData);
                Destroy(fightCtrl_1);
                fightCtrl_1 = null;
            }
            if (fightCtrl_2 != null)
            {
                fightCtrl_2.TheAgain(a_initData);
                Destroy(fightCtrl_2);
                fightCtrl_2 = null;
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
                fightCtrl_2.TheAgain(a_initData);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect only after the current frame, so the 0.1-second wait lets the old
    /// components go before Init returns to the FightCtrl_1 mode and Go adds new ones with a fresh
    /// target.
    /// </summary>
    IEnumerator TheGo()
    {
        yield return new WaitForSeconds(0.1f);
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        Init(0);
        Go();
    }
}
