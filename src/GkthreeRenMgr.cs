/*
 * Holds the projectile that struck this character's head. On ChangeGunPos, it raises the character
 * by two projectile heights, then repositions that projectile.
 */
using DG.Tweening;
using UnityEngine;
public class GkthreeRenMgr : MonoBehaviour
{
    public  GKthreeGunMgr whichGun { get; set; }
    public   bool IsDead;
    public FightCtrl_3 fightCtrl;
    
    // Use this for initialization
    void Start()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_3>();
        animator = this.gameObject.GetComponent<Animator>();
    }

    

    public void ChangeGunPos()
    {
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 2 * fightCtrl.GunH);
        // GKthreeGunMgr sets whichGun on a head hit, and it must be set before this runs.
        whichGun.ChangeGunPos();

    }


    private Animator animator;
    // Update is called once per frame
    void Update()
    {

    }
}
