/*
 * Counts the race's points and gold up on two labels and raises AnimationFinished when the points
 * counter completes. The counters start from the values stored by the previous call.
 */
using System;
using UnityEngine;

public class AnimationMultipleLabels : IAnimation
{
    public LabelCounter moneyCounter;
    public LabelCounter pointsCounter;

    private int racePoints;
    private int raceGold;

    public float timer = 0.5f;

    public override event Action<IAnimation> AnimationFinished;

    public override void StartAnimation()
    {
        Race race = DataModel.RaceManager.CurrentRace;

        int points = (int)race.PointsWithBonus;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt gold = race.Gold;

        this.pointsCounter.CompleteEvent = obj =>
        {
            this.AnimationFinished.CallCallback(this);
        };

        pointsCounter.SetNumber(points, this.timer, this.racePoints, true);
        moneyCounter.SetNumber(gold, this.timer, this.raceGold, true);

        // On a repeat call, only the gold gained since the last call is credited. For example, 300
        // after an earlier 200 adds 100.
        if (this.raceGold > 0)
        {
            var playerInfo = DataModel.PlayerInfo;
            playerInfo.Gold += (int) gold - this.raceGold;
        }

        this.racePoints = points;
        this.raceGold = gold;
    }
}
