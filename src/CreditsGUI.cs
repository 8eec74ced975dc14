/*
 * Moves the credit panel up its local y axis 80 units per second.
 */
using UnityEngine;

public class CreditsGUI : MonoBehaviour
{
    public Transform creditPanel;
    void Update()
    {
        creditPanel.Translate(0, 80 * Time.deltaTime, 0);
    }
}
