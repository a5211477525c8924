/*
 * Drives a big ball falling toward the white character. The ball grows as it falls, so that it has
 * gained half a unit of scale when it reaches the character's "BallPos"; ScaleBall recomputes that
 * rate whenever Iscontinue restarts the fall. A matching small ball in state 1 is absorbed: the
 * big ball stops, grows and fades fast, scores, and is destroyed when it reaches full scale. Any
 * other small ball ends the round, and the big ball drops under gravity.
 */
using DG.Tweening;
using UnityEngine;

public class GksixBallMgr : MonoBehaviour
{
    private FightCtrl_6 fightCtrl;
    private int BallDowSpeed;
    private float ForceToSpeed = 0.0004f;
    public bool IsScale;
    public BallColorType BallColor { get; set; }
    private float PerScale;
    public bool isCheck;
    private bool isChangeColor;
    void Start()
    {
        fightCtrl = GameObject.Find("FightCtrl").GetComponent<FightCtrl_6>();
        BallDowSpeed = fightCtrl.BallDownSpeed;
        // Assumed distance per physics step for a given push; for example, a BallDownSpeed of 100
        // gives 0.04.
        ForceToSpeed = 0.0004f * BallDowSpeed;
        Rigidbody2D bigballrigbody = gameObject.GetComponent<Rigidbody2D>();
        if (bigballrigbody != null)
        {
            bigballrigbody.AddForce(Vector3.down * BallDowSpeed);
            ScaleBall();
        }
    }
    
    void Update()
    {
        if (Iscontinue)
        {
            Rigidbody2D bigballrigbody = gameObject.GetComponent<Rigidbody2D>();
            if (bigballrigbody != null)
            {
                bigballrigbody.constraints = RigidbodyConstraints2D.FreezePositionX;
                bigballrigbody.AddForce(Vector3.down * BallDowSpeed);
                ScaleBall();
            }
            Iscontinue = false;
        }
        
    }
    public bool Iscontinue;
    private void FixedUpdate()
    {
        if (IsScale)
        {
            if (gameObject.transform.localScale!=Vector3.one)
            {
                // Both axes are clamped to at most 1, so growth ends exactly at Vector3.one, which
                // the else branch relies on.
                gameObject.transform.localScale = new Vector3(Mathf.Clamp(gameObject.transform.localScale.x + PerScale, 0f, 1f), Mathf.Clamp(gameObject.transform.localScale.y + PerScale, 0f, 1f), 1);
                if (isChangeColor)
                {
                    // After an absorb, alpha drops by 0.2 each step; growing from scale 0.6 to 1
                    // at 0.1 per step takes four steps.
                    gameObject.GetComponent<SpriteRenderer>().color = new Color(gameObject.GetComponent<SpriteRenderer>().color.r,
                                                                                gameObject.GetComponent<SpriteRenderer>().color.g,
                                                                                gameObject.GetComponent<SpriteRenderer>().color.b,
                                                                                gameObject.GetComponent<SpriteRenderer>().color.a - 0.2f);
                }
            }
            else
            {
                // Only an absorb sets isCheck, so a ball that reaches full scale while still
                // falling is not destroyed.
                if (isCheck)
                {
                    CheckBigBallScale();
                }
            }
        }
    }

    private void ScaleBall()
    {
        float dis = Mathf.Abs(fightCtrl.WhiteRen.transform.Find("BallPos").localPosition.y + fightCtrl.WhiteRen.transform.localPosition.y - gameObject.transform.localPosition.y);
        // With ForceToSpeed 0.04 and a distance of 8, this gives 200 steps and a PerScale of
        // 0.0025 per FixedUpdate.
        float scaleTime = dis / ForceToSpeed;
        PerScale = 0.5f / scaleTime;
        IsScale = true;
    }
    private void CheckBigBallScale()
    {
        Destroy(gameObject);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject collgo = collision.gameObject;
        if (collgo.tag=="SmallBall")
        {
            if (collgo.GetComponent<GKsixSmallBallMgr>().SmallBallColor==BallColor)
            {
                if (collgo.GetComponent<GKsixSmallBallMgr>().SmallBallState == 1)
                {
                    Destroy(collgo);
                    Destroy(gameObject.GetComponent<Rigidbody2D>());
                    PerScale = 0.1f;
                    isCheck = true;
                    isChangeColor = true;
                    fightCtrl.AddScore();
                }
                else
                {
                    collgo.SetActive(false);
                    gameObject.tag = "GK6DeadBigBall";
                    // Setting the scale to one stops growth, and because isCheck is false the dead
                    // ball is not destroyed.
                    gameObject.transform.localScale = Vector3.one;
                    gameObject.GetComponent<Rigidbody2D>().gravityScale = 1.5f;
                    fightCtrl.Over();
                }
            }
            else
            {
                collgo.SetActive(false);
                gameObject.tag = "GK6DeadBigBall";
                gameObject.transform.localScale = Vector3.one;
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 2;
                fightCtrl.Over();
            }
        }
        else if (collgo.tag=="Ren")
        {
            SingleClass<MusicMgr>.Instance.PlayMusci(gameObject, "hit");
        }
        else if (collgo.tag=="BigBall")
        {
            // When two big balls meet, the other ball's body is put to sleep.
            collgo.GetComponent<Rigidbody2D>().Sleep();
        }
    }
}
