/*
 * Moves a character onto a projectile and then keeps it there. GoMoveToGun slides the character's
 * parent toward a point. On arrival it turns touch input and the matching projectile's bobbing
 * back on, and starts following. While following, the parent is placed each frame at a "Renpos"
 * child of one of the two projectiles, chosen by the white projectile's side.
 */
using UnityEngine;

public class GKtenfiveRenMgr : MonoBehaviour
{
    public FightCtrl_15 fightCtrl;
    /// <summary>
    /// GKtenfiveGunMgr reads this: a character that is not following cannot be hit.
    /// </summary>
    public bool isFllow;
    public bool isMoveToGun;
    private void Start()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_15>();
    }
    private void Update()
    {
        if (isFllow)
        {
            // On the Left side the white character rides the black projectile and the black
            // character rides the white one; Right swaps them.
            if (fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType == PostionType.Left)
            {
                if (gameObject.tag == "WhiteRen")
                {
                    gameObject.transform.parent.localPosition = fightCtrl.BlackGun.transform.Find("Renpos").position;
                }
                else if (gameObject.tag == "BlackRen")
                {
                    gameObject.transform.parent.localPosition = fightCtrl.WhiteGun.transform.Find("Renpos").position;
                }
            }
            else if (fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().GunPostionType == PostionType.Right)
            {
                if (gameObject.tag == "WhiteRen")
                {
                    gameObject.transform.parent.localPosition = fightCtrl.WhiteGun.transform.Find("Renpos").position;
                }
                else if (gameObject.tag == "BlackRen")
                {
                    gameObject.transform.parent.localPosition = fightCtrl.BlackGun.transform.Find("Renpos").position;
                }
            }
        }
        if (isMoveToGun)
        {
            MoveToGun();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        
    }

    private Vector3 ToPos;
    public void GoMoveToGun(Vector3 toPos)
    {
        ToPos = toPos;
        isMoveToGun = true;
    }
    private void MoveToGun()
    {
        // Moves at 20 units per second, so a 4-unit gap closes in 0.2 s.
        gameObject.transform.parent.position = Vector3.MoveTowards(gameObject.transform.parent.position, ToPos, Time.deltaTime * 20f);
        // Arrival counts only when both axes are within 0.001 of the target.
        if (Mathf.Abs(ToPos.x - gameObject.transform.parent.position.x) < 0.001f)
        {
            if (Mathf.Abs(ToPos.y - gameObject.transform.parent.position.y) < 0.001d)
            {
                isMoveToGun = false;
                fightCtrl.isTouch = true;
                if (this.name == "RenBlack")
                {
                    fightCtrl.BlackGun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = true;
                }
                else if (this.name == "RenWhite")
                {
                    fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().isMoveSelf = true;
                }
                isFllow = true;
            }
        }
    }
    public void StopedAnim()
    {
        // Forwards to the controller's AfterFightAnimation.
        fightCtrl.AfterFightAnimation();
    }

}
