/*
 * Drives one falling projectile. It takes its colour from its tag and gets one downward push if it
 * starts in state 0, plus a further push each time another script sets IsContinue. GKoneRenMgr
 * catches it by setting isJieHold and GunState to 1, and later calls ChangeGunPos to stack it
 * above the catcher. An uncaught projectile that touches a character is hidden. While the fight
 * controller reports the round over, a projectile still in flight is put to sleep every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

/// <summary>
/// 行为状态类型：0 发射    1 在上下弹出位置(只有发射时，子弹发射时，服用)
/// </summary>

public class GKoneGunMgr : MonoBehaviour
{
    /// <summary>
    /// 1 for the "WhiteGun" tag and 0 for "BlackGun"; any other tag leaves it at 0. It offsets the
    /// stacking slot in ChangeGunPos.
    /// </summary>
    private int GunType;
    public int GunState { get; set; }
    private FightCtrl_1 fightCtrl;
    private int GunDowSpeed;
    public bool IsContinue;
    public bool isJieHold{ get; set; }
    void Start()
    {
        gameObject.AddComponent<ILeaveScreen>();
        fightCtrl = (FightCtrl_1)GameObject.Find("FightCtrl").GetComponent<FightCtrol>().The_fightCtrl;
        if (this.gameObject.tag=="WhiteGun")
        {
            GunType = 1;
        }
        else if (this.gameObject.tag=="BlackGun")
        {
            GunType = 0;
        }
        // GunState is read only once, here, so a projectile that should not be pushed must have it
        // set before Start runs.
        if (GunState==0)
        {
            GunDowSpeed = fightCtrl.GunDownSpeed;
            Rigidbody2D gunrigbody = gameObject.GetComponent<Rigidbody2D>();
            if (gunrigbody!=null)
            {
                gunrigbody.AddForce(Vector3.down * GunDowSpeed);
            }
        }
    }

    void Update()
    {
        if (fightCtrl.isOver)
        {
            if (GunState==0)
            {
                gameObject.GetComponent<Rigidbody2D>().Sleep();
            }
            
        }
        else 
        {
            // One-shot flag: the push is applied for a single frame, then the flag is cleared.
            if (IsContinue)
            {
                Rigidbody2D gunrigbody = gameObject.GetComponent<Rigidbody2D>();
                if (gunrigbody != null)
                {
                    gunrigbody.AddForce(Vector3.down * GunDowSpeed);
                }
                IsContinue = false;
            }
        }
    }
    public void ChangeGunPos()
    {
        gameObject.transform.parent = fightCtrl.ParentTransform;
        gameObject.transform.localRotation =  Quaternion.Euler(0, 0, 0);
        // Slot height example: with GunH 1, Score 2 and GKoneGunNum 3, a white projectile (GunType
        // 1) lands at 0.5 + 6 × 1 = 6.5 and a black one at 5.5.
        Vector3 gunpos = new Vector3(0, fightCtrl.GunH / 2 + (fightCtrl.Score+GunType+SingleClass<GameInit>.Instance.GKoneGunNum) * fightCtrl.GunH);
        gameObject.transform.localPosition = gunpos;
        gameObject.SetActive(true);
        if (GunType==0)
        {
            fightCtrl.isBlackGunChangedPos = true;
        }
        else if (GunType==1)
        {
            fightCtrl.isWhiteGunChangedPos = true;
        }
        
    }
    public void DesTroyRigbody()
    {
        Destroy(gameObject.GetComponent<Rigidbody2D>());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A projectile that has been caught stays visible when it touches a character.
        if (!isJieHold)
        {
            GameObject collGo = collision.gameObject;
            if (collGo.tag == "WhiteRen" || collGo.tag == "BlackRen")
            {
                gameObject.SetActive(false);
            }
        }
        
    }
}
