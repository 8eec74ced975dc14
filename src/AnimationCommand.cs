/*
 * Moves an actor by parenting it under this object for a while, and this object's animator plays a
 * motion. Once a state has played, the command ends when layer 0 heads to its Exit state. The
 * actor then goes back to its former parent and this object is destroyed.
 */
using UnityEngine;

public class AnimationCommand : MonoBehaviour
{
    public bool waitTillEnd = false;

    public Animator animator;

    private bool thisInMyState = false;
    private bool go = false;

    private Transform parent;
    private GameObject actor;

    private bool lastNodeReached = false;

    int escapeHash = Animator.StringToHash("Exit");

    void Awake()
    {
        // The animator stays off until Animate, so no motion plays before an actor is attached.
        animator = this.gameObject.GetComponent<Animator>();
        animator.enabled = false;
    }

    void OnEnd()
    {
        go = false;
        actor.transform.parent = parent;
        animator.enabled = false;
        if(waitTillEnd)
            GameManager.Inst().OnGameCommandEnd(GameManager.GameManagerCommand.AnimateMotion);

        this.enabled = false;
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    public void Animate(GameObject actor)
    {

        animator.enabled = true;

        this.actor = actor;

        parent = actor.transform.parent;
        actor.transform.parent = this.transform;

        go = true;
    }

    void Update()
    {
        if(!go)
            return;

        // This check runs before lastNodeReached is set below, so the command can end no earlier
        // than the frame after a state first plays with no transition pending.
        if(animator.GetNextAnimatorStateInfo(0).shortNameHash == escapeHash)
        {
            if (lastNodeReached)
            {
                OnEnd();
            }
        }

        // Once a state plays with no transition pending, a later transition to Exit ends the
        // command.
        if(animator.GetCurrentAnimatorStateInfo(0).shortNameHash != 0)
        {
            if(animator.GetNextAnimatorStateInfo(0).shortNameHash == 0)
            {
                lastNodeReached = true;
            }
        }
    }
}
