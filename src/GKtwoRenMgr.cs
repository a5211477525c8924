/*
 * Controls the dodging character. Start links it to FightCtrl_2, computes its layer and starts an
 * FSMMgr in the normal state, which Update then ticks every frame. MoveRen sets a target x and
 * switches to the fight state; FixedUpdate steps toward the target and stops within 0.01, undoing
 * a pending direction flip on arrival. Falling blocks call Jump to lift it, and on a head hit they
 * stop its movement and call ToDead.
 */
using UnityEngine;

public class GKtwoRenMgr : RenMgrBase
{
    public FightCtrl_2 fightCtrl;


    public int RenWhichCen { get; set; }
    public bool isMove;
    private bool isChangeDirection;//false,true

    public bool isBodyCollisSkyKuai { get; set; }
    public bool isHeadCollisSkyKuai { get; set; }

    public Vector3 OldPos { get; set; }

    private float moveStep;
    Vector3 ToPos;//移动目的点
    void Start()
    {
        isBodyCollisSkyKuai = false;
        isHeadCollisSkyKuai = false;
        Animator = this.gameObject.GetComponent<Animator>();
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_2>();
        // Uses plain integer division with no rounding up, unlike the block's layer: a total of 7
        // with 3 per layer gives 2 here but 3 for a block.
        RenWhichCen = (fightCtrl.Score + SingleClass<GameInit>.Instance.GKTwoKuaiNum) / SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen;

        fsmMgr = new FSMMgr(this);
        ToNomal();
    }


    /// <summary>
    /// 向上跳
    /// </summary>
    public void Jump()
    {
        // Lifts the character by exactly one block height in one step, with no animation, so it
        // ends up standing on the block below it.
        this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y + fightCtrl.KuaiH, this.gameObject.transform.localPosition.z);

    }

    // Update is called once per frame
    void Update()
    {
        if (fsmMgr != null)
        {
            fsmMgr.OnUpdate();
        }
    }

    void FixedUpdate()
    {
        if (isMove)
        {
            //连续改变obj的位置  使其慢慢靠近目的点
            this.gameObject.transform.localPosition = Vector3.MoveTowards(this.gameObject.transform.localPosition, ToPos, moveStep);
            if (Mathf.Abs(this.gameObject.transform.localPosition.x - ToPos.x) < 0.01f)
            {
                if (isChangeDirection)
                {
                    isChangeDirection = false;
                    ChangeDirection(isChangeDirection);
                }
                isMove = false;//到位置了  不移动了
            }
        }
    }

    public void MoveRen(float toPosx)
    {
        ToPos = new Vector3(toPosx, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
        ToFight();
        // The step is a quarter of the distance, fixed when the move starts, so MoveTowards
        // arrives on the fourth FixedUpdate whatever the distance; for example, moving from x 0 to
        // 2 gives steps of 0.5.
        moveStep = Mathf.Abs(ToPos.x - this.gameObject.transform.localPosition.x) / 4;
        isMove = true;//刚开始移动

    }

    /// <summary>
    /// Every call mirrors the x scale and resets y and z scale to 1. Passing true also marks the
    /// flip to be undone when the move ends; FixedUpdate then calls this with false, which only
    /// flips back.
    /// </summary>
    public void ChangeDirection(bool type)
    {
        if (type)
        {
            isChangeDirection = true;
        }
        this.gameObject.transform.localScale = new Vector3(-this.gameObject.transform.localScale.x, 1, 1);
    }



}
