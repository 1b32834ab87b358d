/*
 * Watches one mob car against the player. When the bounds result has z below 0 and x below 1 while
 * the player's speed is over 0.9, the mob becomes a candidate. Once z turns positive, the near
 * miss is scored, and nearMissed stops any further checks for that mob.
 */
using UnityEngine;

public class NearMissDetector : MonoBehaviour {

    public MobCar mob;

    public ME.MECollider me_collider;
    public ME.MECollider other;

    void Update()
    {
        if (other == null && LocalPlayer.instance.motor != null)
            other = LocalPlayer.instance.motor.mecollider;

        if (me_collider == null || other == null)
        {
            return;
        }

        if (mob.nearMissed || !mob.isAlive)
            return;

        Vector3 result = me_collider.GetBounds().Intersects_values(other.GetBounds());

        if (result.z < 0 && result.x < 1f)
        {
            onNearMissEnter();
        }

        if (mob.nearMissCondidate && result.z > 0)
        {
            NearMiss();
        }

    }

    private void onNearMissEnter()
    {

        if (LocalPlayer.instance.motor.control.currentSpeed > 0.9f)
        {
            mob.nearMissCondidate = true;
        }
    }

    private void NearMiss()
    {
        ComboManager comboManager = ComboManager.getInstance();
        int combo = comboManager.AddNearMissCombo();
        mob.nearMissCondidate = false;
        mob.nearMissed = true;
        // The value passed after volume grows by 0.2 per combo, clamped to 1..2: combo 3 gives
        // 1.6, and combo 5 or more gives 2.
        MasterAudio.PlaySoundAndForget("nearmiss", 1f, Mathf.Clamp(1 + combo * 0.2f, 1f, 2f));
        GameAnalyticsEvents.ReportNearMiss();
        guiEffectsManager.getInstance().NearMiss(combo);
    }
}
