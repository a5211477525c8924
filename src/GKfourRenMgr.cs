/*
 * Moves one figure in the fourth level. While following, it keeps the figure's parent on a gun's
 * Renpos point every frame. GoMoveToGun instead glides the parent to a given point. On arrival it
 * restores touch input, sets the matching gun's isMoveSelf and resumes following.
 */
using UnityEngine;

public class GKfourRenMgr : MonoBehaviour
{
    public FightCtrl_4 fightCtrl;
    public bool isFllow;//是否跟随
    public bool isMoveToGun = false;//是否回归枪位置
    private Vector3 ToPos;

    void Start()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_4>();
    }

    void Update()
    {
        // The gun each figure rides depends on the white gun's side. When the white gun is on the
        // left, the white figure rides the black gun and the black figure rides the white gun.
        // When it is on the right, each figure rides the gun of its own colour. The world position
        // of Renpos is copied into the parent's localPosition.
        if (isFllow)
        {
            if (fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType == PostionType.Left)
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
            else if (fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().GunPostionType == PostionType.Right)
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

    public void GoMoveToGun(Vector3 toPos)
    {
        ToPos = toPos;
        isMoveToGun = true;
    }

    private void MoveToGun()
    {
        // Moves at 20 units per second; the 0.001 tolerance on x and y ends the glide once the
        // parent has arrived.
        gameObject.transform.parent.position = Vector3.MoveTowards(gameObject.transform.parent.position, ToPos, Time.deltaTime * 20);
        if (Mathf.Abs(ToPos.x - gameObject.transform.parent.position.x) < 0.001f)
        {
            if (Mathf.Abs(ToPos.y - gameObject.transform.parent.position.y) < 0.001)
            {
                isMoveToGun = false;
                fightCtrl.isTouch = true;
                if (gameObject.name == "RenBlack")
                {
                    fightCtrl.BlackGun.GetComponent<GKfourGunMgr>().isMoveSelf = true;
                }
                else if (gameObject.name == "RenWhite")
                {
                    fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().isMoveSelf = true;
                }
                isFllow = true;
            }
        }
    }

    /// <summary>
    /// Only forwards to the controller's AfterFightAnimation.
    /// </summary>
    public void StopedAnim()
    {
        fightCtrl.AfterFightAnimation();
    }
}
