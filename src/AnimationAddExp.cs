/*
 * Grants race experience once and raises AnimationFinished after one second of unscaled time.
 */
using System;
using UnityEngine;

public class AnimationAddExp : IAnimation
{
    private const float TIMER = 1f;

    private bool started;
    private bool added;

    private float timer = TIMER;

    public override event Action<IAnimation> AnimationFinished;

    public override void StartAnimation()
    {
        // Nothing resets added, so a repeated start on this instance never grants experience
        // twice.
        if (added)
        {
            return;
        }

        int stars = RaceMode.Stars;
        int difficultyStars = Race.pickRaceMode.difficultyStars;
        var exp = DataModel.RaceParameters.ExpForMission(difficultyStars, stars);

        // Each pursuit level adds a tenth when cops are enabled; without cops the multiplier is 0.
        float copMultiplier = Race.pickRaceMode.copsEnabled ? Race.pickRaceMode.pursuitLevel * 1f / 10 : 0;
        // Adds exp times (1 + multiplier) to the base. For example, a base of 100 at pursuit level
        // 5 becomes 100 + 150 = 250, and without cops it doubles to 200.
        exp += (int) (exp * (1 + copMultiplier));

        DataModel.PlayerInfo.AddExp(exp);
        
        this.timer = TIMER;
        this.started = true;
        this.added = true;
    }

    void Update()
    {
        if (!this.started)
        {
            return;
        }

        // Unscaled time lets the countdown run while the time scale is 0.
        this.timer -= Time.unscaledDeltaTime;
        if (this.timer <= 0)
        {
            this.started = false;
            this.AnimationFinished.CallCallback(this);
            this.timer = TIMER;
        }
    }
}
