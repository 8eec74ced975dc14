using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Central registry that shows, hides and focuses menus and keeps the list of open toggleable
/// menus.
/// </summary>
public class InterfaceFacade : MonoBehaviour, IInterfaceFacade {

    public bool IsInitialized { get; private set; }

    [SerializeField]
    [Tooltip("Place menus that extend GUIMenu or ToggleableGUIMenu here.")]
    private List<GUIMenu> menus;

    // A list of all ToggleableGUIMenus
    private List<ToggleableGUIMenu> toggleableMenus = new List<ToggleableGUIMenu>();

    // A list of all currently displayed ToggleableGUIMenus
    private List<ToggleableGUIMenu> activeMenus = new List<ToggleableGUIMenu>();


    [SerializeField]
    private GameObject overlayPanel;

    /// <summary>
    /// Runs once; a second call returns early, so menus are never initialised or registered twice.
    /// </summary>
    public void Initialize(GameSettings gameSettings, bool isMobile)
    {
        if(IsInitialized)
        {
            return;
        }
        // Set before the menus' Init so that any Init using GUIMenu.thsInterface already sees this
        // facade.
        GUIMenu.thsInterface = this;

        for (int i = 0; i < menus.Count; i++)
        {
            menus[i].Init(gameSettings);
            if (menus[i] is ToggleableGUIMenu)
            {
                // Add all ToggleableMenus to a list. You will want to disable all of these upon new game,
                // load game, etc.
                toggleableMenus.Add(menus[i] as ToggleableGUIMenu);
            }
        }
        SetActiveMobileImplementation(isMobile);

        IsInitialized = true;
    }

    private void Update()
    {
        if(!IsInitialized)
        {
            return;
        }

        // If there is at least 1 active(toggled on) menu, 
        if (activeMenus.Count > 0 && EventSystem.current.currentSelectedGameObject == null)
        {
            // Pass control back to the first active menu.
            activeMenus[0].SetFocus();
        }
    }


    #region Interface Facade Methods

    /// <summary>
    /// Retrieve a particular menu you intend to display.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public GUIMenu GetGUIMenu<T>() where T : GUIMenu
    {
        return FindGUIMenu<T>();
    }

    public void SetActiveGUIMenu<T>(bool isActive) where T : ToggleableGUIMenu
    {
        // FindGUIMenu returns null for an unregistered type, and the next line would then throw.
        ToggleableGUIMenu gUIMenu = FindGUIMenu<T>() as ToggleableGUIMenu;
        // SetActive(true) always returns true, so showing a menu that is already open adds it to
        // activeMenus a second time.
        if (gUIMenu.SetActive(isActive))
        {
            activeMenus.Add(gUIMenu);
            if (gUIMenu.OverlayRequired)
            {
                // If this UI object wants the graphics dimmed.
                SetOverlay(true, gUIMenu.transform.GetSiblingIndex());
            }

            if (gUIMenu.AudioCapRequired)
            {
                // If this UI object wants music muted.
                SetAudioCap();
            }
        }
        else
        {
            // Remove takes out one entry only, so a duplicate entry from a repeated show stays in
            // the list.
            activeMenus.Remove(gUIMenu);

            // When being turned off, we want to clear out these values.
            SetOverlay(false);
            SetAudioCap();

            // If there are any menus remaining, retrieve them.
            EvaluateNextActiveMenu();
        }
    }

    public bool ToggleGUIMenu<T>() where T : ToggleableGUIMenu
    {
        ToggleableGUIMenu gUIMenu = FindGUIMenu<T>() as ToggleableGUIMenu;
        if(gUIMenu.MenuActive)
        {
            SetActiveGUIMenu<T>(false);
            return false;
        }
        SetActiveGUIMenu<T>(true);
        return true;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Tell our menus to reformat to accommodate for mobile devices.
    /// </summary>
    /// <param name="isMobile"></param>
    private void SetActiveMobileImplementation(bool isMobile)
    {
        if (isMobile)
        {
            for (int i = 0; i < menus.Count; i++)
            {
                menus[i].SetActiveMobileImplementation(true);
            }
        }
        else
        {
            for (int i = 0; i < menus.Count; i++)
            {
                menus[i].SetActiveMobileImplementation(false);
            }
        }
    }

    /// <summary>
    /// The overlay is placed just below the menu's sibling index so it dims everything drawn before
    /// the menu but not the menu itself; with index 0 it moves to the front of the list.
    /// </summary>
    private void SetOverlay(bool isActive, int siblingIndex = 0)
    {
        overlayPanel.SetActive(isActive);
        if(siblingIndex == 0)
        {
            overlayPanel.transform.SetAsFirstSibling();
        }
        else
        {
            overlayPanel.transform.SetSiblingIndex(siblingIndex - 1);
        }

    }

    private void SetAudioCap()
    {
        // The music stays capped while any open menu asks for it.
        GameManager.Inst().ToggleMusicVolume(activeMenus.Exists(m => m.AudioCapRequired));
    }

    /// <summary>
    /// Update the EventSyste Object, Overlay, and AudioCap
    /// after the last menu we set active is now non active.
    /// </summary>
    private void EvaluateNextActiveMenu()
    {
        // If there is at least 1 active menu,
        if (activeMenus.Count > 0)
        {
            for (int i = 0; i < activeMenus.Count; i++)
            {
                bool overlay = activeMenus[i].OverlayRequired;
                bool audioCap = activeMenus[i].AudioCapRequired;
                activeMenus[i].SetFocus();

                if (overlay || audioCap)
                {
                    SetOverlay(overlay, activeMenus[i].transform.GetSiblingIndex());
                    SetAudioCap();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Matches the exact runtime type only, so a subclass of T is not found.
    /// </summary>
    private GUIMenu FindGUIMenu<T>()
    {
        System.Type desiredType = typeof(T);
        for (int i = 0; i < menus.Count; i++)
        {
            if (menus[i].GetType() == desiredType)
            {
                return menus[i];
            }
        }
        Debug.LogWarning("The requested GUIMenu was not found, check the InterfaceFacade in editor!");
        return null;
    }

    private ToggleableGUIMenu FindToggleableGUIMenu<T>() where T : ToggleableGUIMenu
    {
        System.Type desiredType = typeof(T);
        for (int i = 0; i < toggleableMenus.Count; i++)
        {
            if (toggleableMenus[i].GetType() == desiredType)
            {
                return toggleableMenus[i];
            }
        }
        Debug.LogWarning("The requested ToggleableGUIMenu was not found, check the InterfaceFacade in editor!");
        return null;
    }

    /// <summary>
    /// Hides every toggleable menu and clears the overlay; used when a new game or load needs a
    /// clean screen.
    /// </summary>
    public void Reset()
    {
        activeMenus.Clear();

        for (int i = 0; i < toggleableMenus.Count; i++)
        {
            toggleableMenus[i].SetActive(false);
        }
            
        SetOverlay(false);
        SetAudioCap();
    }

    #endregion
}
