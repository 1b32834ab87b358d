/*
 * Keeps a count of picks that refills over time up to a size, and the size itself can grow up to a
 * fixed capacity. Value is clamped to 0..Size and Size to 0..Capasity; each real change saves
 * state and raises its event, and a Value change also stamps the current time. After Awake loads
 * saved state, a coroutine checks every 0.8 seconds and adds one pick once 15 minutes have passed
 * since the last Value change, as long as Value is below Size.
 */
using System;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class F2PTimeManager : SaveableMonobehaviour, IF2PTimeManager {

    public const float PICK_TIME = 15 * 60;

    [SerializeField]
    private ObscuredInt capasity = 15;

    [SerializeField]
    private ObscuredInt size = 10;

    [SerializeField]
    private ObscuredInt current = 10;

    [SerializeField]
    private string timeStamp = String.Empty;

    private DateTime lastChange;

    public event Action<IF2PTimeManager> OnPickChanged;
    public event Action<IF2PTimeManager> OnPickSizeChanged;

    public ObscuredInt Capasity {
        get { return capasity; }
    }

    public ObscuredInt Size {
        get { return size; }
        private set {
            value = Mathf.Clamp(value, 0, Capasity);
            if (size == value) return;
            size = value;
            SaveLocal();
            OnPickSizeChanged.CallCallback(this);
        }
    }

    public ObscuredInt Value {
        get { return current; }
        private set {
            // When clamping leaves the value unchanged the setter returns early, so AddPick at
            // full size neither restamps the time nor saves.
            value = Mathf.Clamp(value, 0, Size);
            if (current == value) return;
            current = value;
            // Spending picks also restamps the time, so the refill always counts 15 minutes from
            // the last change of either kind.
            TimeStamp = DateTime.Now;
            SaveLocal();
            OnPickChanged.CallCallback(this);
        }
    }

    public bool Use(int count) {
        if (!CanUse(count)) return false;
        Value -= count;
        return true; 
    }

    public bool CanUse(int count) {
        return Value >= count; 
    }

    public void AddPick(int count = 1) {
        Value += count;
    }

    public void IncreaseSize(int count = 1) {
        Size += count;
    }

    private DateTime TimeStamp {
        get { return lastChange; }
        set {
            lastChange = value;
            timeStamp = lastChange.ToString();
        }
    }

    public override string keyToSave {
        get { return GetType().ToString(); }
    }

    public override void LoadFromLocal() {
        base.LoadFromLocal();
        var success = DateTime.TryParse(timeStamp, out lastChange);
        // An empty or unreadable stamp becomes DateTime.MinValue, so the first tick refills one
        // pick if Value is below Size.
        if (!success) lastChange = DateTime.MinValue;
    }

    private void Awake() {
        LoadFromLocal();
    }

	private void Start () {
        StartCoroutine(TickTime());
    }

    private void OnDestroy() {
        StopAllCoroutines();
    }

	private IEnumerator TickTime() {
        while (true) {
            yield return new WaitForSeconds(0.8f);
            if (Value >= Size) continue;
            // AddPick restamps the time, so picks come one per PICK_TIME: starting from 8 of 10,
            // one arrives after 15 minutes and the next 15 minutes after that.
            if ((DateTime.Now - TimeStamp).TotalSeconds >= PICK_TIME) {
                AddPick();                
            }
        }
    }
}
