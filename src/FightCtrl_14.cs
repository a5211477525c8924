/*
 * Runs a single FightCtrl_6 added to the same GameObject and registers it as The_fightCtrl on the
 * FightCtrl object. End, scene-clear and restart calls are forwarded to it, and a full restart
 * destroys it and builds a new one through TheGo.
 */
using System.Collections;
using UnityEngine;

public class FightCtrl_14 : FightBase
{
    private FightCtrl_6 fightCtrl_6;

    public FightCtrl_14()
    {
    }

    protected override void OnStart()
    {
        Init();
        Go();
    }

    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);
        this.isOver = false;
    }

    public override void Go(int type = 0)
    {
        SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
        this.fightCtrl_6 = this.gameObject.AddComponent<FightCtrl_6>();
        this.fightCtrl_6.Score = this.Score;
        GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = this.fightCtrl_6;
        this.fightCtrl_6.Init(6, 0);
        // DeleaGo starts FightCtrl_6 with GoDeleaGo(1), while OneGo uses Go(1) followed at once by
        // GoChange. Any other InFightType leaves it initialised but not started.
        if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
        {
            this.fightCtrl_6.GoDeleaGo(1);
        }
        else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
        {
            this.fightCtrl_6.Go(1);
            this.fightCtrl_6.GoChange();
        }
    }

    /// <summary>
    /// The score only accumulates here and is not passed on to FightCtrl_6.
    /// </summary>
    public void AddScore(int theScore)
    {
        this.Score += theScore;
    }

    public override void Over()
    {
        base.Over();
        if (this.fightCtrl_6 != null)
        {
            this.fightCtrl_6.TheOver();
        }
        this.ShakeCamare(0);
    }

    public override void OnClearGameScene()
    {
        this.fightCtrl_6.OnClearGameScene();
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);
        if (a_initData == true)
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
            this.fightCtrl_6.TheAgain(a_initData);
        }
    }

    IEnumerator TheGo()
    {
        // The delay lets Unity finish the end-of-frame Destroy of the old FightCtrl_6. OneGo is
        // forced so that Go takes the Go(1) and GoChange path.
        yield return new WaitForSeconds(0.1f);
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        this.Init();
        this.Go();
    }
}
