/*
 * Drives a scripted move of the player or an NPC toward a target and tells GameManager when it is
 * done. MoveTo records the target and a direction for each axis. Update checks the X axis first
 * and then the Y axis. OnEnd gives the player back control and removes the component.
 */
using UnityEngine;

/// <summary>
/// Walks its object to a point one axis at a time, X then Y. This script only snaps the position
/// once a target coordinate is reached or passed; the player's controls or the NPC's own walk
/// advance the object.
/// </summary>
public class MoveCommand : MonoBehaviour
{
    public bool waitTillEnd = false;
    public bool isPlayer = false;

    public THSNPC npc;

    private Vector3 nextPosition = new Vector3();
    private bool move = false;

    /// <summary>
    /// This is the last direction sent. MoveLeft and the other move methods skip repeats, so
    /// SetPlayerDirection is called only when the direction changes.
    /// </summary>
    private PlayerControl.PlayerDirection playerDir;

	private bool isMovingLeft = false;
	private bool isMovingRight = false;
	private bool isMovingUp = false;
	private bool isMovingDown = false;

	/// <summary>
	/// These are per-axis flags. MoveToX and MoveToY set the other axis's flag to true first, so
	/// Update treats that axis as already done.
	/// </summary>
	private bool reachedX = false;
	private bool reachedY = false;

    public void MoveTo(Vector3 position)
    {
        nextPosition = position;
        move = true;

        // An NPC walks there itself, keeping the axis that MoveToX or MoveToY marked as done.
        if(npc != null)
            npc.MoveTo(new Vector3(reachedX ? transform.position.x : position.x, reachedY ? transform.position.y : position.y, transform.position.z));

        if(isPlayer)
        {
            GameManager.Inst().Player.LockControls();
            GameManager.Inst().Player.IsIdle = false;
        }

        // Equal coordinates count as moving right or up, and the >= checks in Update then mark
        // that axis reached on the first frame.
        if(this.transform.position.x > nextPosition.x)
        {
        	isMovingLeft = true;
        }
        else
        {
			isMovingRight = true;
		}

		if(this.transform.position.y > nextPosition.y)
		{
			isMovingDown = true; 
		}
		else
		{
			isMovingUp = true;
		} 
    }

    /// <summary>
    /// Moves along X only. Update skips the Y axis, and an NPC is sent to the target X at its
    /// current Y.
    /// </summary>
    public void MoveToX(Vector3 position)
    {
		reachedY = true;
		MoveTo (position);
    }

    public void MoveToY(Vector3 position)
    {
		reachedX = true;
		MoveTo (position);
    }

    void OnEnd()
    {
        if(isPlayer)
        {
            GameManager.Inst().Player.UnlockControls();
            GameManager.Inst().Player.IsIdle = true;
        }

        if(waitTillEnd)
            GameManager.Inst().OnGameCommandEnd(GameManager.GameManagerCommand.Move);

        this.enabled = false;
        Destroy(this);
    }

    void MoveLeft()
    {
        if(playerDir == PlayerControl.PlayerDirection.Left)
            return;

        playerDir = PlayerControl.PlayerDirection.Left;

        if(isPlayer)
        {
            GameManager.Inst().Player.SetPlayerDirection(playerDir);
        }
    }

    void MoveRight()
    {
        if(playerDir == PlayerControl.PlayerDirection.Right)
            return;

        playerDir = PlayerControl.PlayerDirection.Right;

        if(isPlayer)
        {
            GameManager.Inst().Player.SetPlayerDirection(playerDir);
        }
    }

    void MoveUp()
    {
        if(playerDir == PlayerControl.PlayerDirection.Up)
            return;

        playerDir = PlayerControl.PlayerDirection.Up;

        if(isPlayer)
        {
            GameManager.Inst().Player.SetPlayerDirection(playerDir);
        }
    }

    void MoveDown()
    {
        if(playerDir == PlayerControl.PlayerDirection.Down)
            return;

        playerDir = PlayerControl.PlayerDirection.Down;

        if(isPlayer)
        {
            GameManager.Inst().Player.SetPlayerDirection(playerDir);
        }
    }

	void Update()
	{
		if(move)
		{
			if(!reachedX)
			{
				if(isMovingLeft)
					MoveLeft();
				else MoveRight();

				if(isMovingLeft)
				{
					// For example, starting at x 5 with target 2, the axis finishes on the first
					// frame where x is at or below 2, say 1.9, and x is then set to exactly 2.
					if(this.transform.position.x <= nextPosition.x)
					{
						reachedX = true;
						this.transform.position = new Vector3(nextPosition.x, this.transform.position.y, this.transform.position.z);
					}
				}

				if (isMovingRight)
				{
					if(this.transform.position.x >= nextPosition.x)
					{
						reachedX = true;
						this.transform.position = new Vector3(nextPosition.x, this.transform.position.y, this.transform.position.z);
					}
				}
			}
			else if(!reachedY)
			{
				// Y is only handled once X is reached, so the path is an L shape: horizontal
				// first, then vertical.
				if(isMovingUp)
					MoveUp();
				else MoveDown();

				if(isMovingUp)
				{
					if(this.transform.position.y >= nextPosition.y)
					{
						reachedY = true;
						this.transform.position = new Vector3(this.transform.position.x, nextPosition.y, this.transform.position.z);
					}
				}
				if(isMovingDown)
				{
					if(this.transform.position.y <= nextPosition.y)
					{
						reachedY = true;
						this.transform.position = new Vector3(this.transform.position.x, nextPosition.y, this.transform.position.z);
					}
				}
			}
			else
			{
				// This branch is reached only on a frame after both axes are done, so the end is
				// signalled one frame after the last snap.
				OnEnd ();
			}
		}
	}
}
