/*
 * Collects profile keys from server entries and asks the social platform to load those users. The
 * loaded profiles replace the kept list on each load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

public class SocialUsersController {

    List<IUserProfile> userProfiles = new List<IUserProfile>();

    public void LoadUsers(IEnumerable<object> data) {
        var ids = new List<string>();
        foreach (var elem in data) {
            var id = GetId(elem as Dictionary<string, object>);
            if (!string.IsNullOrEmpty(id)) {
                ids.Add(id);
            }
        }
        Social.LoadUsers(ids.ToArray(), OnUsersLoaded);
    }

    void OnUsersLoaded(IEnumerable<IUserProfile> profiles) {
        userProfiles = profiles.ToList();
        Debug.Log(userProfiles.Count);
    }

    string GetId(Dictionary<string, object> data) {
        // Each entry must hold a "profile" dictionary; a profile without "key" gives null, and
        // LoadUsers skips it.
        var profile = data["profile"] as Dictionary<string, object>;
        if (profile.ContainsKey("key")) {
            return profile["key"].ToString();
        }
        return null;
    }
}
