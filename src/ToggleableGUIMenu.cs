using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Menu that can be shown and hidden through the facade, which tracks it in its list of open menus.
/// </summary>
public abstract class ToggleableGUIMenu : GUIMenu
{
    // Properties/Return values
    public GameObject InitiallySelectedGameObject
    {
        get
        {
            return _initiallySelectedUIObject;
        }
        // Null assignments are ignored, so once set the initial selection can only be replaced,
        // never cleared.
        protected set
        {
            if (value != null)
            {
                _initiallySelectedUIObject = value;
            }
        }
    }

    public bool OverlayRequired
    {
        get
        {
            return _overlayRequired;
        }
        set
        {
            _overlayRequired = value;
        }
    }

    public bool AudioCapRequired
    {
        get
        {
            return _AudioCapRequired;
        }
        set
        {
            _AudioCapRequired = value;
        }
    }

    public bool MenuActive { get; protected set; }

    // Fields
    [SerializeField]
    [Tooltip("This object will be passed to the EventSystem when this menu comes into focus")]
    private GameObject _initiallySelectedUIObject;

    [SerializeField]
    private bool _overlayRequired = false;

    [SerializeField]
    private bool _AudioCapRequired = false;

    #region Methods OnSetActive called by the InterfaceFacade

    // Called when this object is toggled from off to on (OnSetActive)
    protected abstract void DisplayMenu();

    // Called when this object is toggled from on to off (OnSetActive)
    protected abstract void HideMenu();


    /// <summary>
    /// Called on either toggle of this menu. Upon hiding the menu, this method should return
    /// a false value to avoid any trickle logic.
    /// </summary>
    /// <param name="isActive"></param>
    /// <returns>Returns the interal MenuActive bool</returns>
    public bool SetActive(bool isActive)
    {
        // Showing always runs DisplayMenu and SetFocus even if already open; hiding only runs when
        // the menu is open.
        if (isActive)
        {
            DisplayMenu();
            SetFocus();
            MenuActive = true;
        }
        else if (!isActive && MenuActive)
        {
            HideMenu();
            RevokeFocus();
            MenuActive = false;
        }

        // The facade uses this result to decide whether to add or remove the menu from its open
        // list.
        return MenuActive;
    }

    /// <summary>
    /// Called when acquiring focus.
    /// </summary>
    public virtual void SetFocus()
    {
        if (_initiallySelectedUIObject != null)
            EventSystem.current.SetSelectedGameObject(_initiallySelectedUIObject);
    }

    /// <summary>
    /// Called when losing focus.
    /// </summary>
    private void RevokeFocus()
    {
        // Clearing the selection lets the facade's Update hand focus to the next open menu.
        EventSystem.current.SetSelectedGameObject(null);
    }

    #endregion
}
