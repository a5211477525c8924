/*
 * Drives one falling block. On start it works out which stack layer the block belongs to and
 * pushes its Rigidbody2D down with the speed from FightCtrl_2. Each frame while its state is 0, it
 * checks a box the size of one block against the RenChild layer: touching a part named Head ends
 * the round through the character and FightCtrl_2.Over, and touching only Body makes the character
 * Jump. When the block hits a Zhuan-tagged block or a WhiteGun-tagged object it settles into the
 * pile, adds score, and for Zhuan also updates the shared CreatedPos spawn-column list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GKtwoKuaiMgr : MonoBehaviour
{
    /// <summary>
    /// 方块状态  0正常下降 
    /// 1掉落到堆里
    /// 2检测到人物的头
    /// 3游戏失败后掉落
    /// </summary>

    /// <summary>
    /// 方块出现的位置 
    /// 左0 中1 右2
    /// </summary>
    static public List<int> CreatedPos = new List<int>() { 0,1,2};
    /// <summary>
    /// 方块出现的位置
    /// </summary>
    public PostionType posType;
    FightCtrl_2 fightCtrl;

    int KuaiDowSpeed;
    private List<string> CollList = new List<string>();
    /// <summary>
    /// Only state 0 enables the initial push, the overlap check, the gizmo and collision handling.
    /// The code here writes 1 when the block lands and 3 when it hits the head.
    /// </summary>
    public int KuaiState { get; set; }
    public int KuaiWhichCen { get; set; }

    /// <summary>
    /// When set from outside, the next Update applies the downward force once more and clears the
    /// flag, so each set gives exactly one extra push.
    /// </summary>
    public  bool IsContinue;
    // Use this for initialization
    void Start()
    {
        gameObject.AddComponent<ILeaveScreen>();

        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_2>();
        // Rounds the layer up: with Score 5, GKTwoKuaiNum 2 and GKtwoKuaiNumPerCen 3, 7 / 3 is 2
        // with remainder 1, so the layer becomes 3; a total of 6 stays at 2. GKtwoKuaiNumPerCen
        // must not be zero, or both lines throw.
        KuaiWhichCen = (fightCtrl.Score + SingleClass<GameInit>.Instance.GKTwoKuaiNum) / SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen;
        if ((fightCtrl.Score + SingleClass<GameInit>.Instance.GKTwoKuaiNum) % SingleClass<GameInit>.Instance.GKtwoKuaiNumPerCen > 0)
            ++KuaiWhichCen;
        // Blocks created in another state skip the push and fall only by gravity, if they have a
        // Rigidbody2D at all.
        if (KuaiState == 0)
        {
            KuaiDowSpeed = fightCtrl.KuaiDownSpeed;

            Rigidbody2D rig = gameObject.GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                rig.AddForce(Vector3.down * KuaiDowSpeed);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        test();

        if(IsContinue)
        {
            Rigidbody2D rig = gameObject.GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                rig.AddForce(Vector3.down * KuaiDowSpeed);
            }
            IsContinue = false;
        }

    }

    void test()
    {
        if (KuaiState != 0)
        {
            return;
        }
        // The box is centred on the block, sized KuaiW by KuaiH and unrotated, and masked to the
        // RenChild layer only, so only the character's parts are found; they are then told apart
        // by GameObject name.
        Collider2D[] coll1 = Physics2D.OverlapBoxAll(gameObject.transform.position, new Vector2(fightCtrl.KuaiW, fightCtrl.KuaiH), 0, 1 << LayerMask.NameToLayer("RenChild"));        
        CollList.Clear();
        for (int i = 0; i < coll1.Length; i++)
        {            
            CollList.Add(coll1[i].name);
        }


        // Head takes priority: if Head and Body overlap in the same frame, only the game-over
        // branch runs.
        if (CollList.Contains("Head"))
        {
            SingleClass<MusicMgr>.Instance.PlayMusci(this.gameObject, "hit");
            KuaiState = 3;
            
            // CollList was filled in the same order as coll1, so this index also picks the
            // matching collider in coll1.
            int index = CollList.FindIndex(IsHead);
            fightCtrl.isOver = true;
            Transform tempPare = coll1[index].gameObject.transform.parent;
            tempPare.GetComponent<GKtwoRenMgr>().isMove = false;
            tempPare.GetComponent<GKtwoRenMgr>().ToDead();
            // Snaps the character's x under the block, keeping its own y.
            tempPare.localPosition = new Vector3(gameObject.transform.localPosition.x, tempPare.localPosition.y);
            // With its Rigidbody2D kept and gravity raised, the block keeps falling; the
            // ILeaveScreen added in Start later removes it below the screen.
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
            fightCtrl.Over();
            return;
        }

        else if (!CollList.Contains("Head") && CollList.Contains("Body"))
        {
            int rindex = CollList.FindIndex(IsBody);
            // The Body collider's parent is the object carrying GKtwoRenMgr; the block stays in
            // state 0, so the character is lifted again on every frame it still overlaps.
            Transform tempPare = coll1[rindex].gameObject.transform.parent;
            //碰到人体向上增推力
            tempPare.GetComponent<GKtwoRenMgr>().Jump();
            return;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (KuaiState == 0)
        {
            Gizmos.DrawCube(gameObject.transform.position, new Vector2(fightCtrl.KuaiW, fightCtrl.KuaiH));
        }
    }


    private bool IsBody(string str)
    {
        if (str == "Body")
            return true;
        else
            return false;
    }
    /// <summary>
    /// 检测到人头部
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool IsHead(string str)
    {
        if (str == "Head")
            return true;
        else
            return false;
    }

    /// <summary>
    /// Only a block still in state 0 reacts, so settled blocks and blocks falling after a game over
    /// ignore further contacts.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject go_Scoll = collision.gameObject;
        if (KuaiState == 0)
        {
            //方块状态  0正常下降 1掉落到堆里 2检测到人物的头 3游戏失败后掉落

            //未碰到人体和枪 碰到堆方块  
            if (go_Scoll.tag == "Zhuan")
            {
                KuaiState = 1;
                // Removing the Rigidbody2D freezes the block. Its local position is then set one
                // block height above the block it hit, which assumes the hit block is also a child
                // of ParentTransform so both share local coordinates.
                Destroy(gameObject.GetComponent<Rigidbody2D>());
                gameObject.transform.parent = fightCtrl.ParentTransform;
                gameObject.transform.localPosition = go_Scoll.transform.localPosition + new Vector3(0, fightCtrl.KuaiH, 0);
                //方块落到堆里，增加分数
                fightCtrl.Addscore();

                if (CreatedPos.Count == 0)
                {
                    CreatedPos.Add(0);
                    CreatedPos.Add(1);
                    CreatedPos.Add(2);
                }
                // Removes the entry equal to this block's column; for example, {0,1,2} with
                // posType 1 becomes {0,2}.
                for (int i = 0; i < CreatedPos.Count; ++i)
                {
                    if ((int)posType == CreatedPos[i])
                    {
                        CreatedPos.RemoveAt(i);
                    }
                }
            }
            //碰到枪口
            else if (go_Scoll.tag == "WhiteGun")
            {
                // Landing on the gun still freezes the block and scores, but it keeps its current
                // position and leaves CreatedPos unchanged.
                KuaiState = 1;
                Destroy(gameObject.GetComponent<Rigidbody2D>());
                gameObject.transform.parent = fightCtrl.ParentTransform;
                //方块落到枪口，增加分数
                fightCtrl.Addscore();
            }
        }
    }

}
