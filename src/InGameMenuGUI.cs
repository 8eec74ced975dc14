/*
 * Pause menu whose sliders, toggle and panel buttons write straight into the GameManager's
 * settings and call its save, load, volume and reset operations. Opening it reloads the sliders
 * from settings and shows the main panel; closing it saves the settings. The mobile buttons send
 * the player's menu action back through the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameMenuGUI : ToggleableGUIMenu
{
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject soundPanel;
    [SerializeField]
    private GameObject howToPlayPanel;
    [SerializeField]
    private GameObject controllerPanel;
    [SerializeField]
    private GameObject mobilePanel;
    [SerializeField]
    private GameObject mobileBackButton;
    [SerializeField]
    private GameObject keyboardPanel;
    [SerializeField]
    private Slider sfxSlider;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Toggle IvyToggle;

    protected override void DisplayMenu()
    {
        // Sliders are reloaded on each opening so they match volumes changed elsewhere since the
        // last time.
        GameSettings settings = GameManager.Inst().Settings;
        sfxSlider.value = settings.SfxVolume;
        musicSlider.value = settings.MusicVolume;

        // Opening always starts from the main panel, whichever sub-panel was open when the menu
        // closed.
        mainPanel.SetActive(true);
        howToPlayPanel.SetActive(false);
        soundPanel.SetActive(false);

        this.gameObject.SetActive(true);
    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
        // Volume and Ivy mode changes are written into the settings object as they happen; this
        // call saves them when the menu closes.
        GameManager.Inst().SaveSettings(GameManager.Inst().Settings);
    }

    public override void Init(GameSettings gameSettings)
    {
        sfxSlider.value = gameSettings.SfxVolume;
        musicSlider.value = gameSettings.MusicVolume;
    }

    public override void SetActiveMobileImplementation(bool isActive)
    {

    }

    public void OnIvyToggle (bool val)
    {
        // Only the settings flag changes; it is saved the next time the menu closes.
        GameManager.Inst().Settings.isIvyMode = val;
    }

    public void OnSounds()
    {
        soundPanel.SetActive(true);
    }

    public void OnHowToPlay()
    {
        mainPanel.SetActive(false);
        howToPlayPanel.SetActive(true);
        mobilePanel.SetActive(true);
    }

    public void OnSaveGame(int slot)
    {
        GameManager.Inst().Save(slot);
    }

    public void OnLoadGame(int slot)
    {
        GameManager.Inst().Load(slot);
    }

    public void OnQuitToMainMenu()
    {
        // The game state is reset before the first scene in the build list (index 0) is loaded.
        GameManager.Inst().Reset();
        SceneManager.LoadScene(0);
    }

    public void SetMusic(float val)
    {
        // Expected to be wired to the music slider's value-changed event, passing the slider value
        // through.
        GameManager.Inst().UpdateMusicVol(val);
    }

    public void SetSFX (float val)
    {
        GameManager.Inst().UpdateSfxVol(val);
    }

    public void OnMobileExitMenu()
    {
        GameManager.Inst().Player.DisplayMenu();
    }

    public void OnMobileReturn()
    {
        GameManager.Inst().Player.DisplayMenu();
        GameManager.Inst().Player.DisplayMenu();
    }
}
