/*
 * Controls one gun in the fourth level, with the same script on the white gun and on the black
 * gun. While fighting, the white gun bobs between fixed heights. Move slides a gun sideways to the
 * controller's left or right target, and DownGun re-parents the guns and lowers the white one. The
 * black gun's trigger and the white gun's solid collider decide what a hit means: the white gun is
 * knocked away, or the round ends. The two instances read each other's latch flags, so only the
 * first hit of a pair is handled.
 */
using UnityEngine;

public class GKfourGunMgr : MonoBehaviour
{
    private FightCtrl_4 fightCtrl;
    /// <summary>
    /// 白枪移动
    /// </summary>
    public bool isMove = false;
    /// <summary>
    /// One-shot latches: once cleared, this instance ignores further trigger or collision events,
    /// and the other gun checks them too before acting.
    /// </summary>
    private bool isCheckTrigger = true;
    private bool isCheckCollisn = true;

    public bool isMoveSelf = true;
    private float startMoveTime;
    private Vector3 StartPos;
    private Vector3 ToPos;
    /// <summary>
    /// Bob phase: 0 is the first climb to the top limit; after that, 1 (falling to the bottom) and
    /// 2 (rising to the top) alternate.
    /// </summary>
    public int PingPoType = 0;
    private float GunDownUpSpeed;
    /// <summary>
    /// 0 while the gun is live; GKfourWhiteGunBody sets it to 1 once the gun has landed, which
    /// stops the slide, the bob and all hit handling here.
    /// </summary>
    public int GunState { get; set; }
    public PostionType GunPostionType { get; set; }
    /// <summary>
    /// Rate for the sideways slide: progress is elapsed seconds times this value, so a slide takes
    /// 1 / GunSpeed seconds.
    /// </summary>
    public float GunSpeed { get; private set; }
    private int MoveType = 0;//0 = 攻击 1 =撞击
    public bool isMoveDown = false;

    void Awake()
    {
        // Awake runs as soon as the object is created, so fightCtrl is already set if Move is
        // called before Start.
        fightCtrl = GameObject.Find("FightCtrl").GetComponent < FightCtrl_4> ();
    }

    void Start()
    {
        gameObject.AddComponent<ILeaveScreen>();
        PingPoType = 0;
        MoveType = 0;
        isMoveDown = false;
        GunSpeed = SingleClass<GameInit>.Instance.GKfourGunInitSpeed;
        GunDownUpSpeed = fightCtrl.GunUpDownSpeed;
    }

    void Update()
    {
        // Only a gun tagged WhiteGun bobs, only in the Fight state, and only until Move turns
        // isMoveSelf off.
        if (isMoveSelf && FightBase.GetGameState == FightBase.GameState.Fight)
        {
            if(gameObject.tag == "WhiteGun" && GunState == 0)
            {
                MoveGunSefl();
            }
        }

        if (isMove && GunState == 0)
        {
            // Example: with GunSpeed 12 the gun is halfway after about 0.042 s, and progress
            // reaches 1 after about 0.083 s, which ends the slide.
            float progress = (Time.time - startMoveTime) * GunSpeed;
            transform.localPosition = Vector3.Lerp(StartPos, ToPos, Mathf.Clamp(progress, 0, 1));
            // The exact comparison holds because Clamp returns exactly 1 once progress is 1 or more.
            if(Mathf.Clamp(progress, 0, 1) == 1)
            {
                isMove = false;
                // A type 1 slide, started when the black gun knocks this gun, hands over to the
                // controller's animation once the gun arrives.
                if(MoveType == 1)
                {
                    fightCtrl.PlayAnimation();
                }
            }
        }

        if (isMoveDown)
        {
            // MoveDown repeats every frame until GKfourWhiteGunBody clears isMoveDown when this
            // gun lands.
            MoveDown();
        }
    }



    /// <summary>
    /// Moves one fixed step per frame in the current phase. The clamp stops the step at the limit,
    /// so y lands exactly on it and the equality test can switch phase. For example, with a step of
    /// 0.02 a climb from 0 takes about 88 frames to reach 1.75.
    /// </summary>
    private void MoveGunSefl()
    {
        if(PingPoType == 0)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y + GunDownUpSpeed, gameObject.transform.localPosition.y, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
            if(gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmax)
            {
                PingPoType = 1;
            }
        }
        else if (PingPoType == 1)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y - GunDownUpSpeed, SingleClass<GameInit>.Instance.GKfourWhiteGunHmin, gameObject.transform.localPosition.y));
            if (gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmin)
            {
                PingPoType = 2;
            }
        }
        else if (PingPoType == 2)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y + GunDownUpSpeed, gameObject.transform.localPosition.y, SingleClass<GameInit>.Instance.GKfourWhiteGunHmax));
            if (gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmax)
            {
                PingPoType = 1;
            }
        }
    }
    /// <summary>
    /// Starts a sideways slide from the current local position. Type 0 keeps the current height at
    /// the initial speed. Type 1 heads for height 0 at speed 10, which takes 0.1 s. Bobbing stops
    /// even when fightCtrl is missing, and touch input is off while the gun moves.
    /// </summary>
    public void Move(int type = 0)
    {
        isMoveSelf = false;
        if (fightCtrl == null)
        {
            return;
        }
        
        fightCtrl.isTouch = false;
        MoveType = type;
        StartPos = transform.localPosition;
        float toY = 0;
        if (type == 0)
        {
            toY = transform.localPosition.y;
            GunSpeed = SingleClass<GameInit>.Instance.GKfourGunInitSpeed;
        }
        else if (type == 1)
        {
            toY = 0;
            GunSpeed = 10f;
        }
        // The target x comes from the controller's side values; if the side is neither Left nor
        // Right, ToPos keeps its previous value.
        if (GunPostionType == PostionType.Left)
        {
            ToPos = new Vector3(fightCtrl.LeftToGunX, toY);
        }
        else if (GunPostionType == PostionType.Right)
        {
            ToPos = new Vector3(fightCtrl.RightToGunX, toY);
        }
        startMoveTime = Time.time; 
        isMove = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isCheckTrigger)
        {
            return;
        }
        GameObject go = collision.gameObject;

        if (GunState == 0)
        {
            #region BlackGun
            if (gameObject.name == "GunBlack")
            {
                // When the black gun reaches the white gun, this gun's latches close, the white
                // gun loses its box collider and is sent on a type 1 slide, and the black gun's
                // collider turns solid.
                if (go.name == "GunWhite")
                {
                    if (!fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().isCheckCollisn)
                    {
                        return;
                    }
                    if (!isCheckTrigger)
                    {
                        return;
                    }
                    isCheckCollisn = false;
                    isCheckTrigger = false;
                    Destroy(go.GetComponent<BoxCollider2D>());
                    go.GetComponent<GKfourGunMgr>().isMove = false;
                    go.GetComponent<GKfourGunMgr>().Move(1);
                    gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
                }
                else if (go.name == "RenWhite")
                {
                    // A figure that is not following a gun, for example one still gliding back to
                    // it, cannot be hit.
                    if (!go.GetComponent<GKfourRenMgr>().isFllow)
                    {
                        return;
                    }
                    // The round ends only when this gun is on the other side from the figure; on
                    // the same side nothing happens. The latches close first, so the white gun's
                    // collision handler treats the hit as already taken.
                    if (GunPostionType != fightCtrl.WhiteRenPos)
                    {
                        if (!fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().isCheckCollisn)
                        {
                            return;
                        }
                        if (!isCheckTrigger)
                        {
                            return;
                        }
                        isCheckCollisn = false;
                        isCheckTrigger = false;
                        SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                        gameObject.transform.Find("Blood").gameObject.SetActive(true);
                        fightCtrl.Over();
                    }
                }
                else if (go.name == "RenBlack")
                {
                    if (!go.GetComponent<GKfourRenMgr>().isFllow)
                    {
                        return;
                    }
                    if (GunPostionType != fightCtrl.BlackRenPos)
                    {
                        if (!fightCtrl.WhiteGun.GetComponent<GKfourGunMgr>().isCheckCollisn)
                        {
                            return;
                        }
                        if (!isCheckTrigger)
                        {
                            return;
                        }
                        isCheckCollisn = false;
                        isCheckTrigger = false;
                        SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                        gameObject.transform.Find("Blood").gameObject.SetActive(true);
                        fightCtrl.Over();
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Mirrors the trigger handler for the white gun's solid collider. It does nothing once its own
    /// collision latch or the black gun's trigger latch has closed, so a pair of guns resolves only
    /// one hit.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isCheckCollisn)
        {
            return;
        }
        if (fightCtrl.BlackGun.GetComponent<GKfourGunMgr>().isCheckTrigger == false)
        {
            return;
        }
        GameObject go = collision.gameObject;
        if (GunState == 0)
        {
            #region WhiteGun

            if (gameObject.name == "GunWhite")
            {
                if (go.name == "RenWhite")
                {
                    if (!go.GetComponent<GKfourRenMgr>().isFllow)
                    {
                        return;
                    }
                    if (GunPostionType != fightCtrl.WhiteRenPos)
                    {
                        if (!isCheckCollisn)
                        {
                            return;
                        }
                        if (fightCtrl.BlackGun.GetComponent<GKfourGunMgr>().isCheckTrigger == false)
                        {
                            return;
                        }
                        isCheckCollisn = false;
                        isCheckTrigger = false;
                        SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                        gameObject.transform.Find("Blood").gameObject.SetActive(true);
                        fightCtrl.Over();
                    }
                }
                else if (go.name == "RenBlack")
                {
                    if (!go.GetComponent<GKfourRenMgr>().isFllow)
                    {
                        return;
                    }
                    if (GunPostionType != fightCtrl.BlackRenPos)
                    {
                        if (!isCheckCollisn)
                        {
                            return;
                        }
                        if (fightCtrl.BlackGun.GetComponent<GKfourGunMgr>().isCheckTrigger == false)
                        {
                            return;
                        }
                        isCheckCollisn = false;
                        isCheckTrigger = false;
                        SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                        gameObject.transform.Find("Blood").gameObject.SetActive(true);
                        fightCtrl.Over();
                    }
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// Called on either gun. It stops that gun's own movement. The black gun is hung under the
    /// white gun so it moves with it. The white gun is put back under the controller's parent and
    /// starts dropping through MoveDown.
    /// </summary>
    public void DownGun()
    {
        isMoveSelf = false;
        isMove = false;
        if (gameObject.tag == "BlackGun")
        {
            gameObject.transform.parent = fightCtrl.WhiteGun.transform;
        }
        else if (gameObject.tag == "WhiteGun")
        {
            fightCtrl.WhiteGun.transform.parent = fightCtrl.ParentTransform;
            isMoveDown = true;
        }
    }

    /// <summary>
    /// Target height is -GunH/2 + (GKfourGunNum + Score) * GunH, so with GunH 1 and Score 2 it is
    /// -0.5 + 8 = 7.5. The gun moves at most 0.8 units per frame toward it.
    /// </summary>
    private void MoveDown()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, -fightCtrl.GunH / 2 + (SingleClass<GameInit>.Instance.GKfourGunNum + fightCtrl.Score) * fightCtrl.GunH), 0.8f);
    }
}
