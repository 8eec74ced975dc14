/*
 * Title menu: new game and load both close this menu through the interface facade first, then
 * start play through the GameManager. Opening it plays the "Fade In" animation.
 */
using UnityEngine;

public class MainMenuGUI : ToggleableGUIMenu
{
    [SerializeField]
    private Animator fadeIn;

    public override void Init(GameSettings gameSettings)
    {
    }

    public void OnNewGame()
    {
        // The menu is closed through the facade so it also leaves the facade's list of active
        // menus.
        GameManager.Inst().Interface.SetActiveGUIMenu<MainMenuGUI>(false);
        GameManager.Inst().NewGame(0);
    }

    public void OnLoadGame(int slot)
    {
        GameManager.Inst().Interface.SetActiveGUIMenu<MainMenuGUI>(false);
        GameManager.Inst().Load(slot);
    }

    public void OnQuitGame()
    {
        Application.Quit();
    }

    protected override void DisplayMenu()
    {
        this.gameObject.SetActive(true);
        // Plays the state from the start on layer 0 each time the menu opens.
        fadeIn.Play("Fade In", 0);

    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
    }
}
