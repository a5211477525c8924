/*
 * The state machine of one character (a RenMgrBase). ChangeState makes the new state current at
 * once (mNorStateEnum) and marks it to be entered; OnUpdate, ticked by the owner every frame, enters
 * it by playing the Animator state named after it (Nomal, Fight, Dead) from its start. Several
 * changes within one frame play only the last; changing to the current state plays it again.
 */
using UnityEngine;

public class FSMMgr
{
    private RenMgrBase owner;

    private bool isEnter;

    public RenAnimationState mNorStateEnum { get; private set; }

    public FSMMgr(RenMgrBase owner)
    {
        this.owner = owner;
    }

    public void ChangeState(RenAnimationState state)
    {
        mNorStateEnum = state;
        isEnter = true;
    }

    public void OnUpdate()
    {
        if (isEnter)
        {
            isEnter = false;
            owner.Animator.Play(mNorStateEnum.ToString(), 0, 0f);
        }
    }
}
