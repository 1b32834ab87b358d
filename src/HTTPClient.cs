/*
 * Builds and sends the game's HTTP form requests. Each public call first asks /api/token for a
 * token for the player's UID. It then posts to its endpoint a form holding that token, an MD5
 * signature derived from it, the UID and any call-specific fields. A null or empty token becomes a
 * "connection error" result and no request is sent. Replies go back unchanged through
 * RaiseCallback, which skips null callbacks.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;

public class HTTPClient
{
    /// <summary>
    /// Base for every endpoint, and also the prefix that DownloadNewAssets puts before asset paths.
    /// </summary>
    public static string ServerUrl = "http://203.0.113.10:3754";

    /// <summary>
    /// Uses the id passed in rather than PlayerInfo.UID, and adds the running platform's name to
    /// the form.
    /// </summary>
    public static void Register(string id, Loom.WWWCallback callback)
    {
        GetToken(id, (token) => {
            if (string.IsNullOrEmpty(token))
            {
                RaiseCallback(callback, new Result<string>(null, "connection error"));
                return;
            }

            var dict = PrepareDictionary(token, id);
            dict.Add ("platform", Application.platform.ToString());
      
            Loom.Download(ServerUrl + "/api/register", dict, (result) => {
                RaiseCallback(callback, result);
            });
        });
    }

    public static void Save(string payload, Loom.WWWCallback callback)
    {
        string id = DataModel.PlayerInfo.UID;
        GetToken(id, (token) => {
            if (string.IsNullOrEmpty(token))
            {
                RaiseCallback(callback, new Result<string>(null, "connection error"));
                return;
            }

            var dict = PrepareDictionary(token, id);
            dict.Add("payload", payload);

            Loom.Download(ServerUrl + "/api/save", dict, (result) => {
                RaiseCallback(callback, result);
            });
        });
    }

    public static void SendProfile(string country, string pushToken, string accountName, string profileVersion, Loom.WWWCallback callback)
    {
        string id = DataModel.PlayerInfo.UID;

        GetToken(id, (token) => {
            if (string.IsNullOrEmpty(token))
            {
                RaiseCallback(callback, new Result<string>(null, "connection error"));
                return;
            }

            var dict = PrepareDictionary(token, id);
            // Null or empty profile fields are left out of the form entirely rather than sent
            // blank.
            if(!string.IsNullOrEmpty(country))
                dict.Add ("country", country);
            if(!string.IsNullOrEmpty(pushToken))
                dict.Add("token", pushToken);
            if (!string.IsNullOrEmpty(accountName))
                dict.Add("account", accountName);
            if (!string.IsNullOrEmpty(profileVersion))
                dict.Add("version", profileVersion);
            Loom.Download(ServerUrl + "/api/profile", dict, (result) => {
                RaiseCallback(callback, result);
            });
        });
    }

    public static void PushHighscore(string raceId, ObscuredInt highScore, string userData, Loom.WWWCallback callback)
    {
        string uid = DataModel.PlayerInfo.UID;
        // These fields are gathered before the token arrives and are merged into the signed form
        // by TokenCallback.
        var dict = new Dictionary<string, string>();
        dict.Add("country", DataModel.PlayerInfo.Country);
        dict.Add("highscore", highScore.ToString());
        dict.Add("hsid", raceId);
        dict.Add("data", userData);

        GetToken(uid, (token) => TokenCallback(uid, token, ServerUrl + "/api/highscorePush", callback, dict));
    }

    public static void LoadHighscores(Loom.WWWCallback callback)
    {
        string uid = DataModel.PlayerInfo.UID;
        GetToken(uid, (token) => TokenCallback(uid, token, ServerUrl + "/api/highscore", callback));
    }

    public static void Ping(Loom.WWWCallback callback)
    {
        string uid = DataModel.PlayerInfo.UID;
        GetToken(uid, (token) => TokenCallback(uid, token, ServerUrl + "/api/ping", callback));
    }

    public static void Assets(Loom.WWWCallback callback)
    {
        string platform = Application.platform.ToString();
        // On Android, for example, the filter becomes {"and":["Android"]}.
        string filter = "{\"and\":[\"" + platform + "\"]}";
        Debug.Log(filter);

        string uid = DataModel.PlayerInfo.UID;
        var dict = new Dictionary<string, string>();
        dict.Add("filter", filter);
        GetToken(uid, (token) => TokenCallback(uid, token, ServerUrl + "/api/assets", callback, dict));
    }

    public static void Load(Loom.WWWCallback callback)
    {
        string uid = DataModel.PlayerInfo.UID;
        GetToken(uid, (token) => TokenCallback(uid, token, ServerUrl + "/api/load", callback));
    }

    /// <summary>
    /// Shared tail for calls that need only a token: it checks the token, builds the base form and
    /// copies in the extra options. Dictionary.Add throws on a duplicate key, so options must not
    /// reuse _token, _signature or uid.
    /// </summary>
    static void TokenCallback(string uid, string token, string url, Loom.WWWCallback callback, Dictionary<string, string> options = null)
    {
        if (string.IsNullOrEmpty(token))
        {
            RaiseCallback(callback, new Result<string>(null, "connection error"));
            return;
        }

        var dict = PrepareDictionary(token, uid);
        if (options != null)
        {
            foreach (var option in options)
            {
                dict.Add(option.Key, option.Value);
            }
        }

        Loom.Download(url, dict, (result) => {
            RaiseCallback(callback, result);
        });
    }

    /// <summary>
    /// The signature is computed from the token alone, and uid is added only when it is not null.
    /// </summary>
    static Dictionary<string, string> PrepareDictionary(string token, string uid = null)
    {
        var dict = new Dictionary<string, string>() {
            {"_token",  token},
            {"_signature", GetSignature(token)}
        };

        if(uid != null)
            dict.Add("uid", uid);

        return dict;
    }

    /// <summary>
    /// Yields null when the token request fails, when the reply is not a JSON object, or when it
    /// has no "token" key. Callers treat null and empty alike.
    /// </summary>
    static void GetToken(string uid, Action<string> callback)
    {
        GetTokenHelper(uid, (result) => {
            string token = null;
            if (!result.HasError)
            {
                var dict = Json.Deserialize(result.value) as Dictionary<string, object>;
                if (dict != null && dict.ContainsKey("token"))
                    token = (string)dict["token"];
            }
            callback(token);
        });
    }

    public static void RaiseCallback(Loom.WWWCallback callback, Result<string> result)
    {
        if (callback != null)
            callback(result);
    }

    static void GetTokenHelper(string uid, Loom.WWWCallback callback)
    {
        // The token request carries only the UID and no signature.
        var dict = new Dictionary<string, string>() {{"uid", uid}};

        Loom.Download(ServerUrl + "/api/token", dict, callback);
    }

    /// <summary>
    /// Joins the token to a fixed suffix with a colon and hashes the result, so the same token
    /// always gives the same signature.
    /// </summary>
    static string GetSignature(string token)
    {
        string hash = token + ":YOUR_SIGNATURE_SECRET";
        return GetMd5Hash(hash);
    }

    /// <summary>
    /// Returns the 16-byte MD5 digest as 32 lowercase hex characters. "x2" pads each byte, so 0x0f
    /// becomes "0f" rather than "f".
    /// </summary>
    static string GetMd5Hash(string input)
    {
        MD5 md5Hash = MD5.Create();

        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder stringBuilder = new StringBuilder();
        foreach (byte d in data)
        {
            stringBuilder.Append(d.ToString("x2"));
        }

        return stringBuilder.ToString();
    }
}
