/*
 * Plays a named animator state and waits until layer 0 has entered that state and then left it. It
 * then reports the end to GameManager if the command is waited on, and removes this component.
 */
using UnityEngine;

public class AnimateSpriteCommand : MonoBehaviour
{
	public bool waitTillEnd = false;
	public bool isPlayer = false;

	public Animator animator;

	private string animationName;
	private bool thisInMyState = false;
	private bool go = false;

	void OnEnd()
	{
		go = false;
		if(waitTillEnd)
			GameManager.Inst().OnGameCommandEnd(GameManager.GameManagerCommand.AnimateSprite);

		this.enabled = false;
		Destroy(this);
	}

	public void Animate(string animationName)
	{
		this.animationName = animationName;

		animator.Play(animationName);
		go = true;
	}

	void Update()
	{
		if(!go)
			return;

		if(animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
		{
			thisInMyState = true;
		}

		else if(thisInMyState)
		{
			OnEnd();
		}
	}
}
