using ME;

public static class SaveCloudProgressOrRestore
{
    // Offers to restore the progress the server already holds for this player.
    public static void ShowRestoreWindow()
    {
        if (DataModel.PersonalizationManager.haveCloudInformation)
        {
            Windows.Show(Windows.WindowType.RestoreWindow);
        }
    }
}
