/*
 * Loads saved progress from the game server, replaces the data model with the returned JSON and
 * then closes the window. On an error it only closes the window.
 */
using ME;
using UnityEngine;

public class ButtonRestoreProgress : MonoBehaviour
{
    public Window window;

    public void OnClick()
    {
        GameServerClient.Load((result) =>
            {
                if (result.HasError)
                {
                    this.CloseWindow();
                    return;
                }
                string json = result.value;
                DataModel.UpdateDataModel(json);
                this.CloseWindow();
            });
    }

    void CloseWindow()
    {
        if (this.window != null)
        {
            this.window.Hide();
        }
    }
}
