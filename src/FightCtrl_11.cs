/*
 * Hosts a FightCtrl_5 for its round. Go switches GKType to MGk, adds a new FightCtrl_5 on this
 * GameObject, passes it the current Score, registers it as FightCtrol's The_fightCtrl and starts
 * it with Go(1) or its delayed Go. Over and Again forward to the hosted controller; a full reset
 * destroys it and TheGo builds a new one 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightCtrl_11 : FightBase
{

    FightCtrl_5 fightCtrl_5;


    protected override void OnStart()
    {
        Init();
        Go(0);
    }


    public override void Init(int TheGkId = 0, int Type = 0)
    {
        base.Init(TheGkId, 0);    //15号关卡 type is 0

        isOver = false;
    }

    public override void Go(int type = 0)
    {
        SingleClass<GameInit>.Instance.GKType = (int)GkType.MGk;
        // Each Go adds another component, so Again destroys the old one before TheGo calls Go.
        fightCtrl_5 = gameObject.AddComponent<FightCtrl_5>();      //修改7号，为了配合这个异类关卡
        fightCtrl_5.Score = Score;
        GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl = fightCtrl_5;
        fightCtrl_5.Init(5, 0);



        if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.OneGo)
        {
            fightCtrl_5.Go(1);
        }
        else if (SingleClass<GameInit>.Instance.InFightType == LorneLor.BlockPuzzel.InFightState.DeleaGo)
        {
            fightCtrl_5.GoDeleaGo(1);
        }
    }

    /// <summary>
    /// Only this controller's Score changes; the hosted controller keeps the copy it got in Go.
    /// </summary>
    public void AddScore(int theScore)    //绘制15时顶部积分使用
    {
        Score += theScore;
    }

    public override void OnClearGameScene()  //这个方法不能放在上一个方法中，因为根本代表不了小球
    {
        // Does not call the base; hides the top widget and destroys only SmallBall-tagged
        // children, counting them in clearCount.
        UITopWeiget.Instance.gameObject.SetActive(false);
        clearCount = 0;
        childCount = ParentTransform.childCount;
        clearTr = null;
        for (int i = 0; i < childCount; ++i)
        {
            clearTr = ParentTransform.GetChild(i);
            if (clearTr != null && clearTr.tag.Equals("SmallBall"))
            {
                clearCount++;
                Destroy(clearTr.gameObject);
            }
        }
    }

    public override void Over()
    {
        base.Over();
        if (fightCtrl_5 != null)
        {
            fightCtrl_5.TheOver();
        }
        ShakeCamare();
    }

    public override void Again(bool a_initData, bool a_clearGameScene = true)
    {
        base.Again(a_initData, a_clearGameScene);

        if (a_initData)    //重置游戏
        {
            if (fightCtrl_5 != null)
            {
                fightCtrl_5.TheAgain(a_initData);
                Destroy(fightCtrl_5);
                fightCtrl_5 = null;
            }
            StartCoroutine(TheGo());
        }
        else   //连续游戏
        {
            // Continuing needs fightCtrl_5 from an earlier Go; after a full reset it is null until
            // TheGo runs.
            fightCtrl_5.TheAgain(a_initData);
        }
    }
    IEnumerator TheGo()      //这样把全尺寸动画的时间１秒少了０．１
    {
        yield return new WaitForSeconds(0.1f);

        // Forcing OneGo makes the rebuilt controller start without the two-second delay.
        SingleClass<GameInit>.Instance.InFightType = LorneLor.BlockPuzzel.InFightState.OneGo;
        Init();
        Go(0);

    }

}
