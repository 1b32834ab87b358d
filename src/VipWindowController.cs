/*
 * Shows the VIP window when the player has never paid and enough races have been counted, then
 * restarts the count with a new threshold.
 */
using System;
using UnityEngine;

public class VipWindowController : MonoBehaviour {
    public static int racesCount;
    private static int nextRaceCount = 10;
    public static void TryToShow() {
        Boolean show = false;

        show = !DataModel.PlayerInfo.PaidOnce && racesCount >= nextRaceCount;

        if (show) {
            ME.Windows.Show(ME.Windows.WindowType.VipWindow);
            GameAnalyticsEvents.ShowVip();
            GenerateNextCount();
        }
    }

    public static void GenerateNextCount() {
        racesCount = 0;
        // Random.Range with ints excludes its upper bound, so the next threshold is 5, 6 or 7; the
        // first threshold is 10.
        nextRaceCount = 3 + UnityEngine.Random.Range(2, 5);
    }

    private void Start() {
        TryToShow();
    }    
}
