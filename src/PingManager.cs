/*
 * Pings the server on start and applies any rewards in its reply. The reply's "updates" list holds
 * [command, JSON string] pairs. "addGold" adds gold at once, while "addCar" fetches the car and
 * adds it to the inventory, and each queues a PingReward in the static rewards queue. When parsing
 * ends, with or without an error, the reward window opens if the queue holds anything, and
 * PingWindow dequeues from it.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public class PingManager : MonoBehaviour
{
    public static Queue<PingReward> rewards = new Queue<PingReward>();

    void Start()
    {
        Ping();
    }

    public void Ping()
    {
        GameServerClient.Ping(result =>
            {
                if (result.HasError)
                    return;

                Parse(result.value);
            });
    }

    void Parse(string text)
    {
        try
        {
            var dict = Json.Deserialize(text) as Dictionary<string, object>;
            
            List<object> updates = dict["updates"] as List<object>;

            // For example, ["addGold", "{\"value\":50}"] adds 50 gold and queues a money reward
            // showing "50". Unknown commands are ignored, and a malformed entry throws and skips
            // the rest.
            foreach (var update in updates)
            {
                List<object> updateData = update as List<object>;

                if (updateData[0].ToString() == "addGold")
                {
                    var pingRewardData = Json.Deserialize(updateData[1] as string) as Dictionary<string, object>;

                    AddGold(pingRewardData);
                }

                if (updateData[0].ToString() == "addCar")
                {
                    var pingRewardData = Json.Deserialize(updateData[1] as string) as Dictionary<string, object>;
                    
                    AddCar(pingRewardData);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.StackTrace);
        }
        finally
        {
            // Counts only the rewards queued so far. An addCar reward whose car callback has not
            // yet run is not seen by this check.
            if (rewards.Count > 0)
            {
                ME.Windows.Show(ME.Windows.WindowType.RewardWindow);
            }
        }
    }

    void AddGold(Dictionary<string, object> dictionary)
    {
        int addingValue = Convert.ToInt32(dictionary["value"]);
        var playerInfo = DataModel.PlayerInfo;
        playerInfo.Gold += addingValue;

        rewards.Enqueue(new PingReward(addingValue.ToString(), null, true));
    }

    void AddCar(Dictionary<string, object> data)
    {
        string carId = data["value"].ToString();

        GarageManager.Instance.GetCar(carId, (CarBuyableItemView car) =>
        {
            DataModel.Inventory.AddItem(car.CarBuyableItem);

            rewards.Enqueue(new PingReward(car.label, null, false));
        });
    }
}

public class PingReward
{
    public readonly bool isMoney;
    public readonly string reason;
    public readonly string value;

    public PingReward(string value, string reason, bool isMoney = false)
    {
        this.value = value;
        this.reason = reason;
        this.isMoney = isMoney;
    }
}
