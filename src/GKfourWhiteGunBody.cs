using UnityEngine;

public class GKfourWhiteGunBody : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
      
    }


    /// <summary>
    /// The parent gun is assumed to carry GKfourGunMgr and a child named "GunBlack".
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Transform go = gameObject.transform.parent;
        GameObject goCol = collision.gameObject;

        if (go == null)
        {
            return;
        }
        // A moving pair lands when it touches a gun that has already landed (GunState 1).
        if (go.GetComponent<GKfourGunMgr>().GunState == 0)
        {
            if (goCol.name == "Body")
            {
                if (goCol.transform.parent.GetComponent<GKfourGunMgr>().GunState == 1)
                {
                    Rigidbody2D r2d = go.GetComponent<Rigidbody2D>();
                    if (r2d != null)
                    {
                        // Removing the Rigidbody2D makes sure CreateGun runs only once for each
                        // landing, even if the body touches several landed guns.
                        Destroy(r2d);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_4>().CreateGun();
                    }
                    // Both guns of the pair are marked landed, so they become targets for the next
                    // pair.
                    go.GetComponent<GKfourGunMgr>().GunState = 1;
                    go.GetComponent<GKfourGunMgr>().isMoveDown= false;
                    go.Find("GunBlack").GetComponent<GKfourGunMgr>().GunState = 1;
                }
            }
            else if (goCol.tag == "BlackGun")
            {
                if (goCol.transform.GetComponent<GKfourGunMgr>().GunState == 1)
                {
                    Rigidbody2D r2d = go.GetComponent<Rigidbody2D>();
                    if (r2d != null)
                    {
                        Destroy(r2d);
                        GameObject.Find("FightCtrl").GetComponent<FightCtrl_4>().CreateGun();
                    }
                    go.GetComponent<GKfourGunMgr>().GunState = 1;
                    go.GetComponent<GKfourGunMgr>().isMoveDown = false;
                    go.Find("GunBlack").GetComponent<GKfourGunMgr>().GunState = 1;
                }
            }
        }
        
    }
}
