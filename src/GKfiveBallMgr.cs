/*
 * Drives one falling ball in the fifth level. The ball is pushed downward on start. Its collisions
 * decide whether it vanishes, scores, or ends the round, depending on which figure it hits and the
 * controller's CatOnWho value.
 */
using UnityEngine;

public class GKfiveBallMgr : MonoBehaviour
{
    private FightCtrl_5 fightCtrl;
    private int BallDowSpeed;

    void Start()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_5>();
        // The speed is read only here, so this ball keeps the value it had when it started.
        BallDowSpeed = fightCtrl.BallDownSpeed;
        Rigidbody2D r2d = gameObject.GetComponent<Rigidbody2D>();
        if (r2d != null)
        {
            r2d.AddForce(Vector3.down * BallDowSpeed);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject go = collision.gameObject;

        if (go.tag == "SmallBall")
        {
            Destroy(gameObject);
        }
        else if (go.name == "Bottom")
        {
            Destroy(gameObject);
        }
        else if (go.name == "RenBlack")
        {
            // With CatOnWho 0 a ball reaching the black figure kills it: the ball is hidden rather
            // than destroyed, the figure loses its Rigidbody2D so physics stops moving it, its
            // death animation plays from the start, and the controller ends the round. With 1 the
            // hit scores instead. The RenWhite branch mirrors this.
            if (fightCtrl.CatOnWho == 0)    //小猫上
            {
                gameObject.SetActive(false);
                Destroy(fightCtrl.BlackRen.GetComponent<Rigidbody2D>());
                fightCtrl.Ren.GetComponent<Animator>().Play("Gk5BlackRenDead", 0, 0);
                SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                fightCtrl.Over();
            }
            else if (fightCtrl.CatOnWho == 1)
            {
                Destroy(gameObject);
                fightCtrl.AddScore(0);
            }
        }
        else if (go.name == "RenWhite")
        {
            if (fightCtrl.CatOnWho == 0)
            {
                Destroy(gameObject);
                fightCtrl.AddScore(0);
            }
            else if (fightCtrl.CatOnWho == 1)
            {
                gameObject.SetActive(false);
                Destroy(fightCtrl.WhiteRen.GetComponent<Rigidbody2D>());
                fightCtrl.Ren.GetComponent<Animator>().Play("Gk5WhiteRenDead", 0, 0);
                SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
                fightCtrl.Over();
            }
        }
    }

    public bool IsContinue = false;

    void Update()
    {
        // IsContinue is a one-shot request set from outside: it reapplies the downward push on the
        // next frame and then clears itself.
        if (IsContinue)
        {
            Rigidbody2D r2d = gameObject.GetComponent<Rigidbody2D>();
            if (r2d != null)
            {
                r2d.AddForce(Vector3.down * BallDowSpeed);
            }
            IsContinue = false;
        }
    }
}
