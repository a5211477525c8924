/*
 * Runs a level by delegating to a single FightCtrl_6 added on this GameObject and made the active
 * controller on the FightCtrl object. Over and Again forward to it, and a full Again destroys it
 * and builds a new one after a short delay.
 */
using UnityEngine;
using System.Collections;

public class FightCtrl_8 : FightBase
{
    FightCtrl_6 fightCtrl_6;
    protected override void OnStart()
    {
        Init(0, 0);
        Go(0);
    }

    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);
        isOver = false;
    }

    public override void Go(int type = 0)
    {
        SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
        // A new FightCtrl_6 is added on every call; the callers here are OnStart and TheGo, the
        // latter only after Again has destroyed the old one.
        fightCtrl_6 = gameObject.AddComponent<FightCtrl_6>();
        fightCtrl_6.Score = Score;
        GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_6;
        fightCtrl_6.Init(6, 0);
        if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
        {
            fightCtrl_6.GoDeleaGo(1);
        }
        else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
        {
            // In OneGo the controller is started and at once given GoChange; in DeleaGo only
            // GoDeleaGo(1) runs.
            fightCtrl_6.Go(1);

            fightCtrl_6.GoChange();
        }
    }

    public void AddScore(int theScore)
    {
        Score = Score + theScore;
    }

    /// <summary>
    /// Hides the top widget and destroys each child of ParentTransform tagged BigBall, counting
    /// them in clearCount. Indexing up to the saved childCount holds because Destroy takes effect
    /// after the frame, so children do not shift during the loop.
    /// </summary>
    public override void OnClearGameScene()
    {
        UITopWeiget.Instance.gameObject.SetActive(false);
        clearCount = 0;
        childCount = ParentTransform.childCount;
        clearTr = null;
        for (int i = 0; i < childCount; i++)
        {
            clearTr = ParentTransform.GetChild(i);
            if (clearTr != null)
            {
                if (clearTr.tag.Equals("BigBall"))
                {
                    clearCount = clearCount + 1;
                    Destroy(clearTr.gameObject);
                }
            }
        }
    }

    public override void Over()
    {
        base.Over();
        if (fightCtrl_6 != null)
        {
            fightCtrl_6.TheOver();
        }
        ShakeCamare();
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        if (a_initData)
        {
            if (fightCtrl_6 != null)
            {
                fightCtrl_6.TheAgain(a_initData);
                Destroy(fightCtrl_6);
                fightCtrl_6 = null;
            }
            StartCoroutine(TheGo());
        }
        else
        {
            // Without data reset, fightCtrl_6 must already exist.
            fightCtrl_6.TheAgain(a_initData);
        }
    }
    /// <summary>
    /// The wait lets the destroyed FightCtrl_6 go before Go adds a new one in OneGo mode.
    /// </summary>
    IEnumerator TheGo()
    {
        yield return new WaitForSeconds(0.1f);
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        Init(0);
        Go();
    }
}
