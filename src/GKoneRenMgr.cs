/*
 * Controls a character that catches projectiles and drives its state machine each frame. When a
 * projectile still in flight (GunState 0) hits it, the projectile is marked held and set to state
 * 1, so later contacts with that projectile change nothing. A projectile of the same colour is
 * stopped, the character rises and the projectile is stacked through GKoneGunMgr.ChangeGunPos
 * before the fight state starts. A projectile of the other colour kills the character and ends the
 * round.
 */
using UnityEngine;

public class GKoneRenMgr : RenMgrBase
{

    public  FightCtrl_1 fightCtrl;

    /// <summary>
    /// The last projectile that touched this character. MoveUpRen uses it, so a collision must have
    /// happened before MoveUpRen is called.
    /// </summary>
    private GameObject coll_gun;
    private int music_ha_type;

    void Start()
    {
        Animator = gameObject.GetComponent<Animator>();
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_1>();
        fsmMgr = new FSMMgr(this);
        ToNomal();
    }
    void Update()
    {
        if (fsmMgr!=null)
        {
            fsmMgr.OnUpdate();
        }
    }
    public void MoveUpRen()
    {
        Vector3 renlocalPos = gameObject.transform.localPosition;
        // Rises by two projectile heights; with GunH 1.5 that is 3 units.
        gameObject.transform.localPosition = new Vector3(renlocalPos.x, renlocalPos.y + 2 * fightCtrl.GunH, renlocalPos.z);
        coll_gun.GetComponent<GKoneGunMgr>().ChangeGunPos();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        coll_gun = collision.gameObject;
        // Set before the state check, so even a projectile already in state 1 stops hiding itself
        // on contact with a character.
        coll_gun.GetComponent<GKoneGunMgr>().isJieHold= true;
        if (coll_gun.GetComponent<GKoneGunMgr>().GunState==0)
        {
            //只有在发射状态下Fsm才起效的,只要发射的子弹碰到后，才进行行为的改变，其余类型则可以忽略
            coll_gun.GetComponent<GKoneGunMgr>().GunState = 1;
            switch (coll_gun.tag)
            {
                case "WhiteGun":
                    if (gameObject.tag == "WhiteRen")
                    {
                        coll_gun.GetComponent<GKoneGunMgr>().DesTroyRigbody();
                        // Only the white catch alternates this flag between 0 and 1; both values
                        // play the same effect.
                        if (music_ha_type == 0)
                        {
                            SingleClass<MusicMgr>.Instance.PlayEffHa();
                            music_ha_type = 1;
                        }
                        else if (music_ha_type == 1)
                        {
                            SingleClass<MusicMgr>.Instance.PlayEffHa();
                            music_ha_type = 0;
                        }
                        MoveUpRen();
                        ToFight();
                    }
                    else if (gameObject.tag=="BlackRen")
                    {
                        // A white projectile on the black character ends the round with a hit
                        // sound; when both characters are hit in the same frame it ends only once.
                        ToDead();
                        SingleClass<MusicMgr>.Instance.PlayMusci( coll_gun, "hit");
                        if (!fightCtrl.isOver) fightCtrl.Over();
                    }
                    break;
                case "BlackGun":
                    if (gameObject.tag == "WhiteRen")
                    {
                        // A black projectile on the white character ends the round with a hit
                        // sound.
                        ToDead();
                        SingleClass<MusicMgr>.Instance.PlayMusci( coll_gun, "hit");
                        if (!fightCtrl.isOver) fightCtrl.Over();
                    }
                    else if (gameObject.tag == "BlackRen")
                    {
                        // Unlike the white branch, no sound plays here before the stack moves up.
                        coll_gun.GetComponent<GKoneGunMgr>().DesTroyRigbody();
                        MoveUpRen();
                        ToFight();
                    }
                    break;
                default:
                    break;
            }
        }
        
    }
}
