/*
 * When the cutscene ends, loads nextlevel2 if GameManager reports the
 * AlonnaAndWendySpeakWithKingAndQueen state, otherwise nextlevel.
 */
using UnityEngine;

public class TimeSwirlCutscene : MonoBehaviour
{
    public THSLevel nextlevel;
    public THSLevel nextlevel2;

    public void OnEndCutscene()
    {
        if (GameManager.Inst().CheckGameState(GameState.AlonnaAndWendySpeakWithKingAndQueen))
        {
            GameManager.Inst().SwitchLevel(nextlevel2, true);
        }
        else
        {
            GameManager.Inst().SwitchLevel(nextlevel, true);
        }
    }
}
