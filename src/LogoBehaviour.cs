/*
 * Loads the MainMenu scene when the animator exits this state machine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoBehaviour : StateMachineBehaviour {

	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) {
		SceneManager.LoadScene("MainMenu");
		
	}

}
