/*
 * Runs one of the two projectiles in this stage. While the fight is on and it is in state 0, it
 * bobs between half of GKfourWhiteGunHmin and half of GKfourWhiteGunHmax, and its direction is
 * re-rolled every 0.5 to 3 seconds. Move lerps it sideways to the controller's left or right X,
 * and DownGun drops the stack. The black projectile detects hits through its trigger and the white
 * one through solid collisions; each checks the other's flags so that a hit is handled once.
 * Either projectile hitting a following character on the side opposite its own shows blood and
 * ends the round.
 */
using UnityEngine;


public class GKtenfiveGunMgr : MonoBehaviour
{
    private FightCtrl_15 fightCtrl;
    public int GunState { get; set; }
    public PostionType GunPostionType { get; set; }
    /// <summary>
    /// Cleared once this projectile handles a hit. The white projectile's collision handler reads
    /// the black projectile's value, so one hit ends only one path. DownGun resets it.
    /// </summary>
    private bool isCheckTrigger = true;
    /// <summary>
    /// The black projectile's trigger handler reads the white projectile's value of this flag.
    /// </summary>
    private bool isCheckCollisn = true;
    public float GunSpeed { get; private set; }

    #region 摆动方法
    public bool isMove;
    private float startMoveTime;
    private Vector3 StartPos;
    private Vector3 ToPos;
    #endregion
    void Start()
    {
        gameObject.AddComponent<ILeaveScreen>();
        PingPoType = 0;
        MoveType = 0;
        isMoveDown = false;
        GunSpeed = SingleClass<GameInit>.Instance.GKfourGunInitSpeed;
        // fightCtrl is already set here because Awake runs before Start.
        GunDownUpSpeed = fightCtrl.GunUpDownSpeed;
        GoChangePingPoType();
    }
    /// <summary>
    /// 摇摆方式
    /// 0 向上
    /// 1 向下
    /// 2 向上
    /// </summary>
    public int PingPoType;
    private void GoChangePingPoType()
    {
        // Chains with ChangePingPoType: each call schedules the next one, so the direction keeps
        // being re-rolled.
        Invoke("ChangePingPoType", Random.Range(0.5f, 3f));
    }
    private float GunDownUpSpeed;
    private void Awake()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_15>();
    }
    private int MoveType;
    public bool isMoveDown;
    public bool isMoveSelf = true;

    void Update()
    {
        if (isMoveSelf)
        {
            if (FightBase.GetGameState == FightBase.GameState.Fight)
            {
                if (GunState == 0)
                {
                    MoveGunSefl();
                }
            }
        }
        if (isMove)
        {
            if (GunState == 0)//过关前置位
            {
                // Progress is clamped to [0,1]. With GunSpeed 10 the move finishes 0.1 s after
                // Move; with a GKfourGunInitSpeed of 2 it takes 0.5 s.
                float progress = (Time.time - startMoveTime) * GunSpeed;
                transform.localPosition = Vector3.Lerp(StartPos, ToPos, Mathf.Clamp(progress, 0f, 1f));
                if (Mathf.Clamp(progress, 0f, 1f) == 1)
                {
                    isMove = false;
                    // Only a type 1 move, started from the black projectile's trigger, plays the
                    // controller's animation on arrival.
                    if (MoveType == 1)
                    {
                        fightCtrl.PlayAnimation();
                    }
                }
            }
        }
        if (isMoveDown)
        {
            MoveDown();
        }
    }
    private void MoveGunSefl()
    {
        if (PingPoType == 0)
        {
            // The clamp runs between the current y and the upper bound, so the projectile can only
            // rise in this state; state 2 behaves the same way.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y + GunDownUpSpeed, gameObject.transform.localPosition.y,
                SingleClass<GameInit>.Instance.GKfourWhiteGunHmax / 2));
            // Mathf.Clamp returns the bound itself, so this equality holds exactly when the bound
            // is reached, and the direction then flips.
            if (gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmax / 2)
            {
                PingPoType = 1;
            }
        }
        else if (PingPoType == 1)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y - GunDownUpSpeed, SingleClass<GameInit>.Instance.GKfourWhiteGunHmin / 2,
                gameObject.transform.localPosition.y));
            if (gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmin / 2)
            {
                PingPoType = 2;
            }
        }
        else if (PingPoType == 2)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Clamp(gameObject.transform.localPosition.y + GunDownUpSpeed, gameObject.transform.localPosition.y,
                SingleClass<GameInit>.Instance.GKfourWhiteGunHmax / 2));
            if (gameObject.transform.localPosition.y == SingleClass<GameInit>.Instance.GKfourWhiteGunHmax / 2)
            {
                PingPoType = 1;
            }
        }
    }
    private void ChangePingPoType()
    {
        // The integer Random.Range excludes its upper bound, so this yields only 0 (up) or 1
        // (down).
        PingPoType = Random.Range(0, 2);
        GoChangePingPoType();
    }
    public void Move(int type = 0)
    {
        // Self-bobbing stops here and stays off until GKtenfiveRenMgr turns it back on after its
        // character reaches the projectile.
        isMoveSelf = false;
        if (fightCtrl == null)
        {
            return;
        }
        fightCtrl.isTouch = false;
        MoveType = type;
        StartPos = transform.localPosition;

        float ygunpos = 0f;
        // Type 0 keeps the current height. Type 1 snaps to the black projectile's height at a
        // fixed, faster speed.
        if (type == 0)
        {
            ygunpos = transform.localPosition.y;
            GunSpeed = SingleClass<GameInit>.Instance.GKfourGunInitSpeed;
        }
        else if (type == 1)
        {
            ygunpos = fightCtrl.BlackGun.transform.localPosition.y;
            GunSpeed = 10f;
        }
        if (GunPostionType == PostionType.Left)
        {
            ToPos = new Vector3(fightCtrl.LeftToGunX, ygunpos);
        }
        else if (GunPostionType == PostionType.Right)
        {
            ToPos = new Vector3(fightCtrl.RightToGunX, ygunpos);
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
        GameObject collgo = collision.gameObject;
        // Only the black projectile, while in flight, reacts to trigger contacts.
        if (this.GunState == 0 && this.name == "GunBlack")
        {
            if (collgo.name == "GunWhite")
            {
                if (!fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().isCheckCollisn || !isCheckTrigger)
                {
                    return;
                }
                isCheckCollisn = false;
                isCheckTrigger = false;
                // The white projectile loses its collider and slides to its side at this
                // projectile's height through Move(1). This trigger then becomes a solid collider.
                Destroy(collgo.GetComponent<BoxCollider2D>());
                collgo.GetComponent<GKtenfiveGunMgr>().isMove = false;
                collgo.GetComponent<GKtenfiveGunMgr>().Move(1);
                gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
            }
            else if (collgo.name == "RenWhite")
            {
                if (!collgo.GetComponent<GKtenfiveRenMgr>().isFllow)
                {
                    return;
                }
                // A hit counts only when the projectile is on the other side from that character,
                // for example a Left projectile against a Right character.
                if (GunPostionType != fightCtrl.WhiteRenPos)
                {
                    if (!fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().isCheckCollisn || !isCheckTrigger)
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
            else if (collgo.name == "RenBlack")
            {
                if (!collgo.GetComponent<GKtenfiveRenMgr>().isFllow)
                {
                    return;
                }
                if (GunPostionType != fightCtrl.BlackRenPos)
                {
                    if (!fightCtrl.WhiteGun.GetComponent<GKtenfiveGunMgr>().isCheckCollisn || !isCheckTrigger)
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
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The white projectile's handler does nothing if the black projectile has already handled
        // a hit through its trigger.
        if (!isCheckCollisn || !fightCtrl.BlackGun.GetComponent<GKtenfiveGunMgr>().isCheckTrigger)
        {
            return;
        }
        GameObject collgo = collision.gameObject;
        if (this.GunState == 0 && this.name == "GunWhite")
        {
            if (collgo.name == "RenWhite")
            {
                if (!collgo.GetComponent<GKtenfiveRenMgr>().isFllow)
                {
                    return;
                }
                if (GunPostionType != fightCtrl.WhiteRenPos)
                {
                    if (!isCheckCollisn || !fightCtrl.BlackGun.GetComponent<GKtenfiveGunMgr>().isCheckTrigger)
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
            else if (collgo.name == "RenBlack")
            {
                if (!collgo.GetComponent<GKtenfiveRenMgr>().isFllow)
                {
                    return;
                }
                if (GunPostionType != fightCtrl.BlackRenPos)
                {
                    if (!isCheckCollisn || !fightCtrl.BlackGun.GetComponent<GKtenfiveGunMgr>().isCheckTrigger)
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
    }
    public void DownGun()
    {
        isMoveSelf = false;
        isMove = false;
        isCheckTrigger = true;
        isCheckCollisn = true;
        if (gameObject.tag == "BlackGun")
        {
            // The black projectile becomes a child of the white one, so it moves down with it.
            gameObject.transform.parent = fightCtrl.WhiteGun.transform;
        }
        else if (gameObject.tag == "WhiteGun")
        {
            // This runs on the white projectile; isMoveDown makes Update call MoveDown every
            // frame.
            fightCtrl.WhiteGun.transform.parent = fightCtrl.ParentTransform;
            isMoveDown = true;
        }
    }
    private void MoveDown()
    {
        // Target y = −GunH/2 + (GKfourGunNum + Score) × GunH. With GunH 1, GKfourGunNum 2 and
        // Score 3 it is 4.5, approached at up to 0.8 units per frame.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, -fightCtrl.GunH / 2 + (SingleClass<GameInit>.Instance.GKfourGunNum + fightCtrl.Score)
            * fightCtrl.GunH), 0.8f);
    }

}
