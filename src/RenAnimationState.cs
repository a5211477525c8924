/*
 * The states of the level 1 and 2 characters' FSMMgr. The member name is also the Animator state
 * the character plays on entering it.
 */

public enum RenAnimationState
{
    Nomal,
    Fight,
    Dead
}
