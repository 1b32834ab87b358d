/*
 * Holds the player's saved profile: level, experience, gold, cash, name, country, push token and
 * registration, payment and cheat flags. Each setter writes its field and calls MarkAsChanged so
 * the change is saved under "playerInfo". Gold and experience changes also notify the MoneyChanged
 * and ExpChanged listeners. Name and push-token changes send the profile to the game server.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerHighcore {
}

[Serializable]
public class PlayerInfo : SaveableClass {

    [HideInInspector]
    [SerializeField]
    private string country;

    [HideInInspector]
    public string emails;

    [HideInInspector]
    [SerializeField]
    private string version;

    /// <summary>
    /// MoneyChanged fires on every Gold write, including cheat resets; ExpChanged is a plain
    /// delegate raised only by AddExp, not by SetExpSilent.
    /// </summary>
    public event Action<PlayerInfo> MoneyChanged;
    public Action<PlayerInfo> ExpChanged;

    [SerializeField]
    private ObscuredInt level = 1;

    [SerializeField]
    private ObscuredInt exp = 0;

    [SerializeField]
    private ObscuredInt gold = 500;

    [SerializeField]
    private string playerName = "Player";

    [SerializeField]
    private ObscuredInt cash;

    public bool loginedToSocial;

    [HideInInspector]
    [SerializeField]
    private string pushToken;

    [HideInInspector]
    [SerializeField]
    private bool isRegistered;

    public PlayerInfo() {
        
    }

[HideInInspector]
    [SerializeField]
    private bool isProfileSent;

    public bool IsRegistered {
        get { return isRegistered; }
        set {
            isRegistered = value;
            MarkAsChanged();
        }
    }

    public bool IsProfileSent {
        get { return isProfileSent; }
        set {
            isProfileSent = value;
            MarkAsChanged();
        }
    }

    [SerializeField]
    private bool paidOnce;

    [SerializeField]
    private bool isCheater;

    [HideInInspector]
    public RaceCombos raceCombos;

    public ObscuredInt Gold {
        get {
            return gold;
        }
        set {
            // The check reads the stored balance: once it has reached ten million, the next write
            // flags the player as a cheater and stores a random 0..299 instead of the value.
            // Example: stored 10,000,000, adding 50 leaves 0..299.
            if (gold >= 10000000) {
                isCheater = true;
                GameAnalyticsEvents.ReportCheater();
                gold = UnityEngine.Random.Range(0, 300);
            } else {
                gold = value;
            }
            if (MoneyChanged != null) {
                MoneyChanged.Invoke(this);
            }
            MarkAsChanged();
        }
    }

    public string PlayerName {
        get {
            // A null or empty name is replaced by the default and kept, so the getter never
            // returns empty.
            if (string.IsNullOrEmpty(playerName)) {
                playerName = "Player";
            }
            return playerName;
        }
        set {
            playerName = value;
            UpdateHighScoreAndMark();
        }
    }

    public ObscuredInt Cash {
        get { return cash; }
        // Cash changes raise no event but are marked for saving.
        set { cash = value; MarkAsChanged(); }
    }

    public bool PaidOnce {
        get { return paidOnce; }
        set {
            paidOnce = value;
            MarkAsChanged();
        }
    }

    public string Country {
        get { return country; }
    }

    public string UID {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public string PushToken {
        get {
            return pushToken;
        }
        set {
            var newVersion = BundleUtilities.BundleVersion;
            // Nothing is sent when the token and the bundle version are both unchanged; a new app
            // version re-sends the profile even with the same token.
            if (string.Equals(pushToken, value) && string.Equals(version, newVersion)) {
                return;
            }

            pushToken = value;
            version = newVersion;
            GameServerClient.SendProfile();
            MarkAsChanged();
        }
    }

    public bool IsCheater {
        get {
            return isCheater;
        }
        set {
            isCheater = value;
            // Any assignment, true or false, resets gold to a random 0..299 through Gold, which
            // raises MoneyChanged.
            Gold = UnityEngine.Random.Range(0, 300);
            if (isCheater) {
                GameAnalyticsEvents.ReportCheater();
            }
            MarkAsChanged();
        }
    }

    public int Level {
        get {
            return level;
        }
        set {
            level = value;
            MarkAsChanged();
        }
    }



    public int Exp {
        get {
            return exp;
        }
    }

    public void AddExp(int value) {
        // Zero or negative amounts are ignored, so experience only grows here; SetExpSilent sets
        // it without raising ExpChanged.
        if (value <= 0) {
            return;
        }
        exp = exp + value;
        ExpChanged.CallCallback(this);
        MarkAsChanged();
    }

    public void SetExpSilent(int value) {
        exp = value;
        MarkAsChanged();
    }

    public bool UpdateLoginCredentials(string newCountry) {
        // Returns true only when the country differs, telling callers whether anything was stored.
        var updated = newCountry != country;
        if (updated) {
            country = newCountry;
            MarkAsChanged();
        }

        return updated;
    }

    public bool IsEnoughGold(ObscuredInt needed) {
        return needed <= gold;
    }

    public bool IsEnoughCash(ObscuredInt needed) {
        return needed <= cash;
    }

    public override string keyToSave {
        get {
            return "playerInfo";
        }
    }

    void UpdateHighScoreAndMark() {
        GameServerClient.SendProfile();
        MarkAsChanged();
    }
}
