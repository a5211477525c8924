/*
 * Base of the level 1 and 2 characters (GKoneRenMgr, GKtwoRenMgr). The subclass sets Animator and
 * creates fsmMgr in its Start and ticks fsmMgr in its Update; ToNomal, ToFight and ToDead move the
 * character's state machine, which plays the Animator state of the same name.
 */
using UnityEngine;

public class RenMgrBase : MonoBehaviour
{
    public Animator Animator;

    public FSMMgr fsmMgr;

    public void ToNomal()
    {
        fsmMgr.ChangeState(RenAnimationState.Nomal);
    }

    public void ToFight()
    {
        fsmMgr.ChangeState(RenAnimationState.Fight);
    }

    public void ToDead()
    {
        fsmMgr.ChangeState(RenAnimationState.Dead);
    }
}
