/*
 * Lands the white projectile when its body part touches a standing piece. While the parent
 * projectile is in flight (state 0), touching a "Body" whose parent projectile is in state 1, or a
 * BlackGun-tagged object in state 1, does three things: it puts the parent and its "GunBlack"
 * child in state 1, and stops the parent's downward move.
 */
using UnityEngine;

public class GKtenfiveWhiteGunBody : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Transform sourceGo = gameObject.transform.parent;
        GameObject toGo = collision.gameObject;
        // The handler needs the parent projectile, so a detached body does nothing.
        if (sourceGo == null)
        {
            return;
        }
        if (sourceGo.GetComponent<GKtenfiveGunMgr>().GunState == 0)
        {
            if (toGo.name == "Body")
            {
                if (toGo.transform.parent.GetComponent<GKtenfiveGunMgr>().GunState == 1)//发现白色站立子弹，则白色子弹飞行方向至为1
                {
                    Rigidbody2D sourceGunBigRigbody2D = sourceGo.GetComponent<Rigidbody2D>();
                    // The parent's rigidbody is removed only once. The controller is therefore
                    // asked for a new projectile once per landing, even if several contacts
                    // follow.
                    if (sourceGunBigRigbody2D != null)
                    {
                        Destroy(sourceGunBigRigbody2D);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_15>().CreateGun();
                    }
                    sourceGo.GetComponent<GKtenfiveGunMgr>().GunState = 1;
                    sourceGo.GetComponent<GKtenfiveGunMgr>().isMoveDown = false;
                    sourceGo.Find("GunBlack").GetComponent<GKtenfiveGunMgr>().GunState = 1;
                }
            }
            else if (toGo.tag=="BlackGun")
            {
                if (toGo.transform.GetComponent<GKtenfiveGunMgr>().GunState == 1)
                {
                    Rigidbody2D sourceGunBigRigbody2D = sourceGo.GetComponent<Rigidbody2D>();
                    if (sourceGunBigRigbody2D != null)
                    {
                        Destroy(sourceGunBigRigbody2D);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_15>().CreateGun();
                    }
                    sourceGo.GetComponent<GKtenfiveGunMgr>().GunState = 1;
                    sourceGo.GetComponent<GKtenfiveGunMgr>().isMoveDown = false;
                    sourceGo.Find("GunBlack").GetComponent<GKtenfiveGunMgr>().GunState = 1;
                }
            }
        }
    }
}
