/*
 * Detects when a falling gun lands. The script sits on a child of the gun. When that child touches
 * a stacked gun (its Body or its black gun), the parent gun is fixed in place as stacked and the
 * controller creates the next gun.
 */
using UnityEngine;

public class GKfourWhiteGunBody : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
      
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        Transform gun = gameObject.transform.parent;
        GameObject goCol = collision.gameObject;

        if (gun == null)
        {
            return;
        }
        if (gun.GetComponent<GKfourGunMgr>().GunState == 0)
        {
            if (goCol.name == "Body")
            {
                if (goCol.transform.parent.GetComponent<GKfourGunMgr>().GunState == 1)
                {
                    Rigidbody2D r2d = gun.GetComponent<Rigidbody2D>();
                    // Removing the Rigidbody2D takes the gun out of physics. The null check makes
                    // CreateGun run only for the first landing contact. Setting GunState to 1 then
                    // makes later collisions skip this block.
                    if (r2d != null)
                    {
                        Destroy(r2d);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_4>().CreateGun();
                    }
                    gun.GetComponent<GKfourGunMgr>().GunState = 1;
                    gun.GetComponent<GKfourGunMgr>().isMoveDown= false;
                    // The black gun hanging under this gun is marked stacked too, which turns off
                    // its hit handling.
                    gun.Find("GunBlack").GetComponent<GKfourGunMgr>().GunState = 1;
                }
            }
            else if (goCol.tag == "BlackGun")
            {
                if (goCol.transform.GetComponent<GKfourGunMgr>().GunState == 1)
                {
                    Rigidbody2D r2d = gun.GetComponent<Rigidbody2D>();
                    if (r2d != null)
                    {
                        Destroy(r2d);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_4>().CreateGun();
                    }
                    gun.GetComponent<GKfourGunMgr>().GunState = 1;
                    gun.GetComponent<GKfourGunMgr>().isMoveDown = false;
                    gun.Find("GunBlack").GetComponent<GKfourGunMgr>().GunState = 1;
                }
            }
        }
        
    }
}
