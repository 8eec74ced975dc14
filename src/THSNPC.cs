/*
 * Interactable NPC that plays its dialogue when triggered and can walk to a point in two legs, x
 * first and then y. MoveTo stores dest and picks a horizontal direction. Each FixedUpdate then
 * steps the transform along the axis named by playerDirection and snaps onto dest once that axis
 * is reached or passed. After the x leg it turns vertical, and after the y leg it clears the
 * moving and lock flags.
 */
using UnityEngine;

public class THSNPC : THSInteractable
{
    /// <summary>
    /// Also serves as the movement phase: FixedUpdate moves along whichever axis this direction
    /// names, so changing it mid-move changes the leg.
    /// </summary>
    public PlayerControl.PlayerDirection playerDirection;
    /// <summary>
    /// Units per second; with a 0.02 s fixed step, 10 gives 0.2 units per tick.
    /// </summary>
    public float xSpeed = 10;
    public float ySpeed = 10;
    private Animator anim;

    protected override void Trigger()
    {
        GameManager.Inst().PlayDialogue(dialogueToTrigger);
    }
    private void Start()
    {
        anim = gameObject.GetComponent<Animator>();
    }

	public void ChangeDirection (PlayerControl.PlayerDirection playerDir) {
        playerDirection = playerDir;
	}

    /// <summary>
    /// Set by MoveTo or SetMoveLock; cleared by SetMoveLock or when a move finishes its vertical
    /// leg.
    /// </summary>
    private bool moveLocked;
    private bool isMoving;
    private Vector3 dest;

    public void SetMoveLock(bool locked)
    {
        moveLocked = locked;
    }
    /// <summary>
    /// Passing true only sets the lock and returns, leaving any current move running; false clears
    /// the lock and starts a new move from the current position.
    /// </summary>
    public void MoveTo(Vector3 dest, bool moveLocked = false)
    {
        SetMoveLock(moveLocked);
        if (moveLocked)
        {
            return;
        }
        this.dest = dest;
        isMoving = true;

        ChooseXDirection();
    }

    /// <summary>
    /// Ties go Left, so with x already equal to dest.x the Left case snaps at once and turns to the
    /// y leg.
    /// </summary>
    private void ChooseXDirection()
    {
        if (transform.position.x < dest.x)
        {
            ChangeDirection(PlayerControl.PlayerDirection.Right);
        }
        else
        {
            ChangeDirection(PlayerControl.PlayerDirection.Left);
        }
    }

    /// <summary>
    /// Ties go Down, which the next tick treats as arrival and ends the move.
    /// </summary>
    private void ChooseYDirection()
    {
        if (transform.position.y < dest.y)
        {
            ChangeDirection(PlayerControl.PlayerDirection.Up);
        }
        else
        {
            ChangeDirection(PlayerControl.PlayerDirection.Down);
        }
    }

    private void UpdateX(float timeStep)
    {
        transform.position = new Vector3(
            transform.position.x + timeStep * xSpeed,
            transform.position.y,
            transform.position.z);
    }

    private void UpdateY(float timeStep)
    {
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y + timeStep * ySpeed,
            transform.position.z);
    }

    private void FixedUpdate()
    {
        if (isMoving)
        {
            switch (playerDirection)
            {
                case PlayerControl.PlayerDirection.Left:
                    // Comparing with <= catches the tick that overshoots: from x 1.1 toward 0 at
                    // 0.2 per tick, x reaches 0.1, then -0.1, and this branch snaps it to 0.
                    if (transform.position.x <= dest.x)
                    {
                        transform.position = new Vector3(
                            dest.x,
                            transform.position.y,
                            transform.position.z);
                        ChooseYDirection();
                    }
                    else
                    {
                        UpdateX(-Time.fixedDeltaTime);
                    }
                    break;
                case PlayerControl.PlayerDirection.Right:
                    if (transform.position.x >= dest.x)
                    {
                        transform.position = new Vector3(
                            dest.x,
                            transform.position.y,
                            transform.position.z);
                        ChooseYDirection();
                    }
                    else
                    {
                        UpdateX(Time.fixedDeltaTime);
                    }
                    break;
                case PlayerControl.PlayerDirection.Up:
                    if (transform.position.y >= dest.y)
                    {
                        transform.position = new Vector3(
                            transform.position.x,
                            dest.y,
                            transform.position.z);
                        // Arrival on y ends the move and also releases the lock.
                        isMoving = moveLocked = false;
                    }
                    else
                    {
                        UpdateY(Time.fixedDeltaTime);
                    }
                    break;
                case PlayerControl.PlayerDirection.Down:
                    if (transform.position.y <= dest.y)
                    {
                        transform.position = new Vector3(
                            transform.position.x,
                            dest.y,
                            transform.position.z);
                        isMoving = moveLocked = false;
                    }
                    else
                    {
                        UpdateY(-Time.fixedDeltaTime);
                    }
                    break;
            }
        }
    }
}
