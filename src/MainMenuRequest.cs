/*
 * Turns on the main menu GUI through GameManager when the scene starts.
 */
using UnityEngine;

public class MainMenuRequest : MonoBehaviour
{
	void Start()
	{
		GameManager.Inst().Interface.SetActiveGUIMenu<MainMenuGUI>(true);
	}
}
