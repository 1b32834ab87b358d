/*
 * Builds the player summary sent with high scores: UserInformation serializes the name, gold and
 * bought-car count to JSON. haveCloudInformation is set during registration.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;

public class PersonalizationManager
{
    readonly PlayerInfo playerInfo;

    public bool haveCloudInformation;
    public PersonalizationManager(PlayerInfo playerInfo)
    {
        // A null PlayerInfo is replaced with a fresh one, so the properties never dereference a
        // null playerInfo.
        if (playerInfo == null)
            playerInfo = new PlayerInfo();

        this.playerInfo = playerInfo;
    }

    public string UserInformation
    {
        get
        {
            return Json.Serialize(UserDictionary);
        }
    }

    public Dictionary<string, object> UserDictionary
    {
        get
        {
            var dict = new Dictionary<string, object>();
            dict.Add("userName", playerInfo.PlayerName);        
            dict.Add("cash", playerInfo.Gold);        
            dict.Add("cars", DataModel.Inventory.boughtCars.Count);

            return dict;
        }
    }
}
