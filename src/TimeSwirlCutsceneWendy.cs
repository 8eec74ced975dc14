/*
 * Ramps a cutscene animator's speed and controller rumble with the time elapsed since this
 * component began updating, and stops the rumble when destroyed.
 */
using UnityEngine;

public class TimeSwirlCutsceneWendy : MonoBehaviour
{
    public Animator anim;
    private float timerCounter;
    public void SetFPS()
    {
        // The thresholds nest, so each later stage overwrites the earlier speed: at 8 seconds the
        // speed ends at 2, and before 5 it stays 0.5.
        anim.speed = 0.5f;
        if (timerCounter > 5)
        {
            anim.speed = 1f;
            InControl.InputManager.ActiveDevice.Vibrate(0.3f, 0.2f);
            if (timerCounter > 7)
            {
                anim.speed = 2f;
                InControl.InputManager.ActiveDevice.Vibrate(0.5f, 0.35f);
                if (timerCounter > 10)
                {
                    anim.speed = 4f;
                    InControl.InputManager.ActiveDevice.Vibrate(0.7f, 0.6f);
                }
            }
        }
    }
    void Update()
    {

        timerCounter += Time.deltaTime;
    }
    private void OnDestroy()
    {
        InControl.InputManager.ActiveDevice.Vibrate(0f, 0f);
    }
}
