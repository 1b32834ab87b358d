/*
 * Fills the input with the player's name and stores a submitted value as the new name.
 */
using UnityEngine;

public class InputChangeName : MonoBehaviour
{
    public UIInput input;

    private void Start()
    {
        input.value = DataModel.PlayerInfo.PlayerName;
    }

    public void SubmitFinished(string value)
    {
        DataModel.PlayerInfo.PlayerName = value;
    }
}
