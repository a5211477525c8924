/*
 * Drives a projectile that flies sideways at the characters: black is pushed right and white left,
 * once at start. Each frame until a head hit, it tests an overlap box on the "RenChild" layer for
 * parts named "Body" and "Head". A body hit ends the round with the death animation. A head hit
 * without a body hit stops movement, plays a fight animation chosen by the character's colour and
 * position, and hands this projectile to the character's GkthreeRenMgr. That component later calls
 * ChangeGunPos to put the projectile back into play.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 枪类型：0 黑 1 白
/// </summary>
public class GKthreeGunMgr : MonoBehaviour
{
    
    public int GunState { get; set; }
    private int GunType;
    private FightCtrl_3 fightCtrl;
    private int GunSpeed;
    // Use this for initialization
    void Start()
    {
        gameObject.AddComponent<ILeaveScreen>();
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_3>();
        if (this.gameObject.tag == "WhiteGun")
        {
            GunType = 1;
        }
        else if (this.gameObject.tag == "BlackGun")
        {
            GunType = 0;
        }
        // GunState is read only once, here, so it must be set before Start for a projectile that
        // should not be pushed.
        if (GunState == 0)
        {
            GunSpeed = fightCtrl.GunSpeed;
            Rigidbody2D gunrigbody = gameObject.GetComponent<Rigidbody2D>();
            if (gunrigbody != null)
            {
                if (GunType == 0)
                {
                    gunrigbody.AddForce(Vector3.right * GunSpeed);
                }
                else
                {
                    gunrigbody.AddForce(Vector3.left * GunSpeed);
                }
            }
        }
    }
    void Update()
    {
        if (istest)
        {
            Test();
        }
    }
    private List<String> CollList = new List<string>();
    private bool istest = true;
    private void Test()
    {
        if (GunState == 0)
        {
            // The box is GunW times the x scale wide and GunH high, so a projectile scaled to 0.5
            // tests half the width.
            Collider2D[] CollArrays = Physics2D.OverlapBoxAll(gameObject.transform.localPosition, new Vector2(fightCtrl.GunW * gameObject.transform.localScale.x, fightCtrl.GunH), 0f, 1 << LayerMask.NameToLayer("RenChild"));
            CollList.Clear();
            for (int i = 0; i < CollArrays.Length; i++)
            {
                CollList.Add(CollArrays[i].gameObject.name);
            }
            // Body is checked first, so a box touching both Body and Head counts as a kill.
            if (CollList.Contains("Body"))
            {
                GunState = 1;
                gameObject.SetActive(false);
                SingleClass<MusicMgr>.Instance.PlayMusci( gameObject, "hit");
                // CollList is filled in the same order as CollArrays, so this index picks the
                // matching collider.
                int index = CollList.FindIndex(IsBody);
                fightCtrl.isOver = true;
                Transform rengo = CollArrays[index].gameObject.transform.parent;

                #region 执行动画
                rengo.GetComponent<Animator>().Play("GK3RenDead");
                rengo.GetComponent<GkthreeRenMgr>().IsDead = true;
                #endregion

                fightCtrl.Over();
            }
            else if (CollList.Contains("Body") == false && CollList.Contains("Head"))
            {
                fightCtrl.isMove = false;
                // Stops further overlap tests; ChangeGunPos does not turn them back on.
                istest = false;
                GunState = 1;
                int index = CollList.FindIndex(IsHead);
                Transform rengo = CollArrays[index].gameObject.transform.parent;
                string playname = String.Empty;
                if (rengo.gameObject.tag == "WhiteRen")
                {
                    SingleClass<MusicMgr>.Instance.PlayEffHa();
                    if (fightCtrl.WhiteRenType == GK3RenType.Top)
                    {
                        playname = "GK3RenFightda";
                    }
                    else if (fightCtrl.WhiteRenType == GK3RenType.Bottom)
                    {
                        playname = "GK3RenFightxiao";
                    }
                }
                else if (rengo.gameObject.tag == "BlackRen")
                {
                    if (fightCtrl.BlackRenType == GK3RenType.Top)
                    {
                        playname = "GK3RenFightda";
                    }
                    else if (fightCtrl.BlackRenType == GK3RenType.Bottom)
                    {
                        playname = "GK3RenFightxiao";
                    }
                }
                if (rengo.GetComponent<GkthreeRenMgr>())
                {
                    // The character keeps this projectile so that its own ChangeGunPos can call
                    // this one's ChangeGunPos.
                    rengo.GetComponent<GkthreeRenMgr>().whichGun = this;
                    rengo.GetComponent<Animator>().Play(playname, 0, 0);
                    Destroy(gameObject.GetComponent<Rigidbody2D>());
                }
                gameObject.SetActive(false);
            }
        }

    }
    //更改子弹位置
    public void ChangeGunPos()
    {
        gameObject.transform.parent = fightCtrl.ParentTransform;
        // With GunH 1 and the white character at y 3, a black projectile (GunType 0) goes to 3 +
        // 0.5 − 2 = 1.5 and a white one to 2.5.
        Vector3 gunpos = new Vector3(0, fightCtrl.WhiteRen.transform.localPosition.y + 0.5f * fightCtrl.GunH - (1 - GunType + 1) * fightCtrl.GunH);
        gameObject.transform.localPosition = gunpos;
        gameObject.SetActive(true);
        // A new collider is added each time the projectile is repositioned.
        gameObject.AddComponent<BoxCollider2D>();
        if (GunType == 0)
        {
            fightCtrl.isBlackGunChangedPos = true;
        }
        else if (GunType == 1)
        {
            fightCtrl.isWhiteGunChangedPos = true;
        }
        fightCtrl.isMove = true;
    }
    private bool IsBody(string str)
    {
        if (str == "Body")
        {
            return true;
        }
        return false;
    }
    private bool IsHead(string str)
    {
        if (str == "Head")
        {
            return true;
        }
        return false;
    }
}
