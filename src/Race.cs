/*
 * Tracks one race's scoring and life. Distance, time on speed, time on lane and near misses each
 * add points and money, while health, revives and status decide when play stops. CanBeChanged
 * gates every accumulator, so values move only while the race is Playing or Killed. The static
 * raceCombos and pickRaceMode supply the bonuses and must be set before a Race is built or paid
 * out. Events report whole steps of points, lane time and near-miss money, plus every health and
 * status change.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Race {
    public event Action<Race> DistanceChangedEvent;
    public event Action<Race> HealthChangedEvent;
    public event Action<Race, int> NearMissMoneyChangedEvent;
    public event Action<Race, int> PointsChangedEvent;
    public event Action<Race> RaceStatusChanged;

    public event Action<Race, int> TimeOnLaneChangedEvent;
    /// <summary>
    /// oldPos and accDelta batch distance, so points and the distance event come only after it
    /// grows by more than 0.02.
    /// </summary>
    private float oldPos = 0f;
    private float accDelta = 0f;
    private int timeOnLaneInt;
    public static RaceCombos raceCombos;
    public static PickRaceMode pickRaceMode;
    public ObscuredInt nearMissCombos;
    private int previousPoints;
    private RaceState status;
    public readonly CarBuyableItem car;
    private ObscuredInt nearMissMoney;
    private ObscuredFloat health;
    private ObscuredInt reviveCount;
    private ObscuredFloat timeOnSpeed;

    public Race(CarBuyableItem car) {
        ChangePlayerName.racesCount++;
        VipWindowController.racesCount++;
        this.car = car;
        // Starting health is car health times the health bonus, so a doubled health booster raises
        // both the start and the cap.
        Health = StartingHealth = car.Health * raceCombos.healthBonus;
        reviveCount = 3;
        status = RaceState.Playing;
    }

    public void RegisterNearMiss(int comboLevel) {
        if (Status != RaceState.Playing) {
            return;
        }
        nearMissCombos++;
        ObscuredInt coins = 5;
        // Each near miss gives 5 coins, plus comboLevel squared over four in integer division
        // above level 1: combo 3 gives 5 + 9/4 = 7, combo 4 gives 9.
        if (comboLevel > 1) {
            coins += comboLevel * comboLevel / 4;
        }

        NearMissMoney += coins;
    }

    public string Id {
        get { return UnityEngine.Application.loadedLevelName; }
    }

    public RaceState Status {
        get { return status; }
        set {
            status = value;
            if (RaceStatusChanged != null) {
                RaceStatusChanged(this);
            }
        }
    }

    public ObscuredInt TimeOnSpeedMoney {
        get { return (int)(TimeOnSpeed * 15f); }
    }

    public float TimeOnSpeed {
        get { return timeOnSpeed; }
    }

    public void AddTimeOnSpeed(float delta) {
        if (!CanBeChanged(delta)) {
            return;
        }
        timeOnSpeed += delta;
        AddPoints(delta * 25f);
    }

    public ObscuredInt DistanceMoney {
        get { return (int)((float)Distance * 10f); }
    }

    public ObscuredFloat Distance {
        get; private set;
    }

    public void AddDistance(float delta) {
        if (!CanBeChanged(delta)) {
            return;
        }
        Distance += delta;
        accDelta += delta;
        if ((float)Distance - oldPos > 0.02f) {
            oldPos = Distance;
            AddPoints(accDelta * 15f);
            accDelta = 0;
            if (DistanceChangedEvent != null)
                DistanceChangedEvent(this);
        }
    }

    public float TimeOnLane {
        get; private set;
    }

    public void AddTimeOnLane(float delta) {
        if (!CanBeChanged(delta)) {
            return;
        }
        TimeOnLane += delta;
        // Only whole units crossed are reported: going from 2.9 to 3.1 raises the event with 1,
        // while lane points accrue on every call at 7 per unit.
        int val = (int)TimeOnLane;
        int change = val - timeOnLaneInt;
        timeOnLaneInt = val;
        if (change > 0 && TimeOnLaneChangedEvent != null)
            TimeOnLaneChangedEvent(this, change);
        AddPoints(delta * 7f);
    }

    public ObscuredInt TimeOnLaneMoney {
        get { return (int)(TimeOnLane * 25f); }
    }

    public float Health {
        get { return health; }
        set {
            if (!CanBeChanged(health, value)) {
                return;
            }
            // Clamped to 0..StartingHealth, so a repair never exceeds the car's start value.
            health = UnityEngine.Mathf.Clamp(value, 0, StartingHealth);
            if (HealthChangedEvent != null)
                HealthChangedEvent(this);
        }
    }

    public ObscuredInt NearMissMoney {
        get { return nearMissMoney; }
        set {
            if (!CanBeChanged(nearMissMoney, value)) {
                return;
            }
            // The difference from the old amount, times five, is added as points, and the same
            // difference is passed to listeners.
            int change = (int)value - nearMissMoney;
            nearMissMoney = value;
            AddPoints(change * 5);
            if (NearMissMoneyChangedEvent != null)
                NearMissMoneyChangedEvent(this, change);
        }
    }

    public ObscuredFloat Points {
        get; private set;
    }

    private void AddPoints(float delta) {
        Points += delta;
        // previousPoints only rises, so each newly crossed whole point is reported once and a drop
        // raises no event.
        int val = (int)(float)Points;
        int change = val - previousPoints;
        if (change > 0) {
            previousPoints = val;
            if (PointsChangedEvent != null)
                PointsChangedEvent(this, change);
        }
    }

    public ObscuredFloat PointsWithBonus {
        get { return Points * car.CarBonus*raceCombos.pointsBonus; }
    }

    public ObscuredInt PursuitGold {
        // Pursuit gold is a share of the base gold: pursuitLevel tenths when cops are on, zero
        // otherwise. A base of 200 with gold bonus 1 at level 3 gives 60.
        get { return (int)((DistanceMoney + TimeOnSpeedMoney + NearMissMoney + TimeOnLaneMoney)*raceCombos.goldBonus*(pickRaceMode.copsEnabled ? ((float)pickRaceMode.pursuitLevel )/10 : 0)); }
    }

    public ObscuredInt Gold {
        // Total race gold is the four money sources times the gold bonus, plus pursuit gold;
        // Finish adds it to the player's balance.
        get { return (int)((DistanceMoney + TimeOnSpeedMoney + NearMissMoney + TimeOnLaneMoney) * raceCombos.goldBonus)+PursuitGold; }
    }

    public void Kill() {
        // Status is set before health, so Kill's zeroing passes CanBeChanged; Abort and Finish set
        // a status it rejects, leaving health as it was.
        Status = RaceState.Killed;
        Health = 0;
    }

    public void Abort() {
        Status = RaceState.Aborted;
        Health = 0;
    }

    public void Finish() {
        Status = RaceState.Finished;
        Health = 0;
        GameAnalyticsEvents.ReportFinish(this, RaceMode.Stars);

        var playerInfo = DataModel.PlayerInfo;
        playerInfo.Gold += Gold;
    }

    public void Pause(bool pause) {
        Status = pause ? RaceState.Paused : RaceState.Playing;
    }

    public ObscuredInt ReviveCost {
        get {
            // Each revive costs more: 500 with three left, 1000 with two, 1500 with one.
            return 500 * (4 - reviveCount);
        }
    }

    public ReviveStatus CanRevive(ReviveReason reason) {
        if (reviveCount == 0) {
            return ReviveStatus.AllUsed;
        }
        if (reason == ReviveReason.Gold) {
            if (ReviveCost > DataModel.PlayerInfo.Gold) {
                return ReviveStatus.NoGold;
            }
        }
        return ReviveStatus.Success;
    }

    public ReviveStatus Revive(ReviveReason reason) {
        var reviveStatus = CanRevive(reason);
        if (reviveStatus != ReviveStatus.Success) {
            return reviveStatus;
        }

        // Gold is charged only for gold revives; every reason uses one revive, refills health and
        // resumes play.
        if (reason == ReviveReason.Gold) {
            DataModel.PlayerInfo.Gold -= ReviveCost;
        }
        reviveCount--;
        Health = StartingHealth;
        Status = RaceState.Playing;
        return ReviveStatus.Success;
    }

    public float StartingHealth {
        get; private set;
    }

    private bool CanBeChanged(object oldObj, object newObj) {
        return (status == RaceState.Playing || status == RaceState.Killed) && oldObj != newObj;
    }

    private bool CanBeChanged(float value) {
        return (status == RaceState.Playing || status == RaceState.Killed) && value != 0f;
    }

    public bool IsFinished {
        get { return Status == RaceState.Aborted || Status == RaceState.Finished; }
    }

    public void RepairCar() {
        Health = StartingHealth;
    }
}
