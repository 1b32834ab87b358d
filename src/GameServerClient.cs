/*
 * Wraps HTTPClient so that most server calls run only after the player is registered. Register
 * passes straight through once PlayerInfo.IsRegistered is set. Otherwise RegisterHTTP registers
 * the UID and records the server's answer, and only then is the requested call made. Save,
 * SendProfile and PushHighscore reduce the JSON reply to the bool in its "save" field.
 * LoadHighscores, Ping and Assets hand the raw reply to the caller, and Load alone skips
 * registration.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;

public class GameServerClient
{
    public static void Register(Action<bool> callback = null)
    {
        if (DataModel.PlayerInfo.IsRegistered)
        {
            callback.CallCallback(true);
            return;
        }

        RegisterHTTP(callback);
    }

    /// <summary>
    /// On a good reply it marks the player registered and reports true. An HTTP error reports false
    /// at once, and a missing key or parse exception is logged and reports false through the
    /// finally block.
    /// </summary>
    static void RegisterHTTP(Action<bool> callback = null)
    {
        PlayerInfo playerInfo = DataModel.PlayerInfo;
        HTTPClient.Register(playerInfo.UID, (result) => {
            if (result.HasError)
            {
                callback.CallCallback(false);
                return;
            }

            bool success = false;
            try
            {
                var dictionary = Json.Deserialize(result.value) as Dictionary<string, object>;
                // The flag is inverted: {"new_uid": false} sets haveCloudInformation to true, and
                // a true value sets it to false.
                DataModel.PersonalizationManager.haveCloudInformation = ! Convert.ToBoolean(dictionary["new_uid"]);
                playerInfo.IsRegistered = true;
                // The restore prompt is offered only when registration completes while the
                // StartMenu scene is loaded.
                if (Application.loadedLevelName == "StartMenu")
                {
                    SaveCloudProgressOrRestore.ShowRestoreWindow();
                }
                success = true;
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
            }
            finally
            {
                callback.CallCallback(success);
            }
        });
    }

    /// <summary>
    /// A failed registration reports false without contacting the save endpoint.
    /// </summary>
    public static void Save(string payload, Action<bool> callback = null)
    {
        Register((result) => {
            if (!result)
            {
                callback.CallCallback(false);
                return;
            }

            HTTPClient.Save(payload, (saveResult) => {
                if (saveResult.HasError)
                {
                    callback.CallCallback(false);
                    return;
                }

                bool success = false;
                try
                {
                    var dictionary = Json.Deserialize(saveResult.value) as Dictionary<string, object>;
                    // Success is the reply's "save" field. A missing key or a non-object reply
                    // throws, is logged, and reports false.
                    success = Convert.ToBoolean(dictionary["save"]);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e.Message);
                }
                finally
                {
                    callback.CallCallback(success);
                }
            });
        });
    }

    public static void Load(Loom.WWWCallback callback = null)
    {
        HTTPClient.Load(callback);
    }

    public static void SendProfile(Action<bool> callback = null)
    {
        Register((result) => {
            if (!result)
            {
                callback.CallCallback(false);
                return;
            }

            // Profile fields are read only after registration succeeds, so they hold the values
            // current at that moment.
            PlayerInfo playerInfo = DataModel.PlayerInfo;
            string country = playerInfo.Country;
            string pushToken = playerInfo.PushToken;
            string playerName = playerInfo.PlayerName;
            string buildversion = BundleUtilities.BundleVersion;
            
            HTTPClient.SendProfile(country, pushToken, playerName, buildversion, (sendResult) => {
                if (sendResult.HasError)
                {
                    callback.CallCallback(false);
                    return;
                }

                bool success = false;
                try
                {
                    var dictionary = Json.Deserialize(sendResult.value) as Dictionary<string, object>;
                    success = Convert.ToBoolean(dictionary["save"]);
                    // IsProfileSent follows the server's answer, so a reply with "save": false
                    // sets it back to false. An HTTP error leaves it untouched.
                    playerInfo.IsProfileSent = success;
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e.Message);
                }
                finally
                {
                    callback.CallCallback(success);
                }
            });
        });
    }

    /// <summary>
    /// The reply is read the same way as in Save, through its "save" field.
    /// </summary>
    public static void PushHighscore(string raceId, ObscuredInt highScore, string data, Action<bool> callback)
    {
        Register((result) => {
            if (!result)
            {
                callback.CallCallback(false);
                return;
            }

            HTTPClient.PushHighscore(raceId, highScore, data, (pushResult) => {
                if (pushResult.HasError)
                {
                    callback.CallCallback(false);
                    return;
                }

                bool success = false;
                try
                {
                    var dictionary = Json.Deserialize(pushResult.value) as Dictionary<string, object>;
                    success = Convert.ToBoolean(dictionary["save"]);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e.Message);
                }
                finally
                {
                    callback.CallCallback(success);
                }
            });
        });
    }

    /// <summary>
    /// If registration fails, the callback gets a Result with a null value, which HasError treats
    /// as an error.
    /// </summary>
    public static void LoadHighscores(Loom.WWWCallback callback)
    {
        Register((result) => {
            if (!result)
            {
                CallError(callback);
                return;
            }

            HTTPClient.LoadHighscores(callback);
        });
    }

    public static void Ping(Loom.WWWCallback callback)
    {
        Register((result) => {
            if (!result)
            {
                CallError(callback);
                return;
            }

            HTTPClient.Ping(callback);
        });
    }

    public static void Assets(Loom.WWWCallback callback)
    {
        Register((result) => {
            if (!result)
            {
                CallError(callback);
                return;
            }

            HTTPClient.Assets(callback);
        });
    }

    /// <summary>
    /// The result's value is null, so HasError is true even when no error text is given.
    /// </summary>
    public static void CallError(Loom.WWWCallback callback, string error = null)
    {
        if (callback != null)
            callback(new Result<string>(null, error));
    }
}
