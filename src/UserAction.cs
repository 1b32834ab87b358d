/*
 * Holds one user action's requirement, progress and status, with a checker chosen by type that
 * decides how progress counts. UpdateProgress works only while InProgress and switches to Done
 * once the checker reports the requirement met, which raises StatusChangedEvent. Clone copies the
 * definition fields but not progress or status.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserAction : ISerializable {
    public event Action<UserAction> ProgressChangedEvent;
    public event Action<UserAction> StatusChangedEvent;

    IUserActionChecker actionChecker;
    public IUserActionChecker ActionChecker {
        get {
            // The checker is created on first use and cached, so type must be set before any
            // progress call.
            if (actionChecker == null) {
                actionChecker = UserActionsManager.CheckerForType(type);
            }
            return actionChecker;
        }
    }

    public string id;
    public UserActionCheckerType type;
    public UserActionCategory category;
    public int requirement;
    public string achievementKey = string.Empty;
    public string descriptionKey;
    [SerializeField]
    private int progress = 0;
    [SerializeField]
    UserActionStatus status;

    #region ISerializable implementation
    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }
    #endregion


    public UserAction Clone() {
        return new UserAction() {
            id = id,
            type = type,
            category = category,
            requirement = requirement,
            achievementKey = achievementKey,
            descriptionKey = descriptionKey
        };
    }

    public string Description {
        get {
            // The localized text is used as a format string with requirement as argument 0; an
            // empty key formats to an empty string.
            var description = string.IsNullOrEmpty(descriptionKey) ? string.Empty : Localization.Get(descriptionKey);
            return string.Format(description, requirement);
        }
    }

    public string DescriptionDesc {
        get {
            var description = string.IsNullOrEmpty(descriptionKey) ? string.Empty : Localization.Get(descriptionKey + "Desc");
            return string.Format(description, requirement);
        }
    }
    public int Progress {
        get {
            return progress;
        }
        set {
            progress = value;
            ProgressChangedEvent.CallCallback(this);
        }
    }

    public void Reset() {
        ActionChecker.Reset(this);
    }

    public UserActionStatus Status {
        get { return status; }
        private set {
            status = value;
            StatusChangedEvent.CallCallback(this);
        }
    }

    /// <summary>
    /// Sets the status without raising StatusChangedEvent, unlike the private setter.
    /// </summary>
    public void UpdateStatusSilent(UserActionStatus status) {
        this.status = status;
    }

    public void UpdateProgress(int count) {
        if (Status != UserActionStatus.InProgress) {
            return;
        }
        // The checker writes progress through Progress, which raises ProgressChangedEvent; Done is
        // set only from its result.
        if (ActionChecker.UpdateProgress(this, count)) {
            Status = UserActionStatus.Done;
        }
    }
}
