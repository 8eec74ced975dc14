/*
 * Map screen with an arrow placed over the location that matches the current level and bobbed up
 * and down every physics step. Opening the map repositions the arrow before showing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapGUI : ToggleableGUIMenu
{
    private enum Location
    {
        Fortune_Teller,
        Cliff,
        Castle,
        Forest,
        Troll_Clearing
    }

    public RectTransform arrow;
    private Location currentPlayerLocation;

    public Transform[] locations;

    // Serializable Fields
    [SerializeField]
    private GameObject mobileBackButton;

    void FixedUpdate()
    {
        // The step is sin(t × 6), so the arrow moves up and down about its position, one cycle
        // taking about 1.05 seconds of real time.
        arrow.transform.Translate(0, Mathf.Sin(Time.realtimeSinceStartup * 6) / 1, 0);
    }

    public void UpdateMap()
    {
        if (GameManager.Inst().CurrentLevel != null)
        {
            // The level's enum value is used as an index into locations, so that array must be
            // ordered to match the level enum values.
            arrow.transform.position = locations[(int)GameManager.Inst().CurrentLevel.levelEnum].position;
        }
        else
        {
            // Without a current level the arrow goes to the Fortune_Teller marker, locations[0].
            arrow.transform.position = locations[(int)Location.Fortune_Teller].position;
        }
    }


    protected override void DisplayMenu()
    {
        UpdateMap();

        this.gameObject.SetActive(true);
    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
    }

    public override void Init(GameSettings gameSettings)
    {
        // currentPlayerLocation is never assigned in this class, so it holds its default,
        // Fortune_Teller, and Init places the arrow on the first marker.
        arrow.transform.position = locations[(int)currentPlayerLocation].position;
    }

    public override void SetActiveMobileImplementation(bool isActive)
    {
        // The back button is shown only on mobile.
        mobileBackButton.gameObject.SetActive(isActive);
    }

    public void OnMobileBackButton()
    {
        GameManager.Inst().Player.DisplayMap();
    }
}
