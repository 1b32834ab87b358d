using ME;

public static class SaveCloudProgressOrRestore
{
    private static Window shown;

    // Offers to restore the progress the server already holds for this player, once while the offer
    // is open.
    public static void ShowRestoreWindow()
    {
        if (DataModel.PersonalizationManager.haveCloudInformation && shown == null)
        {
            shown = Windows.Show(Windows.WindowType.RestoreWindow);
        }
    }
}
