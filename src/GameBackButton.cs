using ME;
using UnityEngine;

/// <summary>
/// The back key during a race: Playing or Paused acts as a press of the pause button, and Killed
/// calls HideAndShowFinishWindow(false). Any other state ignores the key.
/// </summary>
public class GameBackButton : MonoBehaviour
{
    [SerializeField]
    private PauseFingerDown backButton;

    void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }
        RaceState state = DataModel.RaceManager.CurrentRace.Status;
        if (state == RaceState.Playing || state == RaceState.Paused)
        {
            this.backButton.OnFingerDown(null);
        }
        else if (state == RaceState.Killed)
        {
            ReviveManager.Instance.HideAndShowFinishWindow(false);
        }
    }
}
