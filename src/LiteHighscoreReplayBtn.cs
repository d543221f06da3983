/*
 * Shows this replay button only in the lite build, where it is enabled with white colour only if a
 * timed ghost run exists for the current difficulty and selected map, and greyed and disabled
 * otherwise; the check reruns on Start and on every OnEnable, so changes made while the menu was
 * hidden are picked up.
 */
using UnityEngine;

public class LiteHighscoreReplayBtn : MonoBehaviour
{
    UIButton uibutton;
    Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    void Awake()
    {
        uibutton = GetComponent<UIButton>();
    }

    void Start()
    {
        RefreshButtonState();
    }

    void OnEnable()
    {
        RefreshButtonState();
    }

    void RefreshButtonState()
    {
        if (GlobalGameOptions.IsFullVersion())
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            gameObject.SetActiveRecursively(true);

            if (GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GlobalGameOptions.GetGameDifficulty(), GlobalGameOptions.GetSelectedMapId(), -1f))
            {
                uibutton.controlIsEnabled = true;
                uibutton.SetColor(Color.white);
            }
            else
            {
                uibutton.controlIsEnabled = false;
                uibutton.SetColor(disabledColor);
            }
        }
    }
}
