using UnityEngine;

/// <summary>
/// Base for every screen the InterfaceFacade manages; Init runs once per menu from the facade
/// before any mobile adjustment is applied.
/// </summary>
public abstract class GUIMenu : MonoBehaviour
{
    // This reference is set by the interfaceFacade and is accessible to all menus derived from GUIMenu.
    public static IInterfaceFacade thsInterface;

    // Initialize our menu.
    public abstract void Init(GameSettings gameSettings);

    // Set this menu up to display corrrectly for mobile devices.
    public virtual void SetActiveMobileImplementation(bool isActive)
    {
    }
}
