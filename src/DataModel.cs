using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

// The start object of the first scene: loads the player's data from PlayerPrefs and keeps it, with
// the Inventory and UserActionsManager on its object, across scene loads.
public class DataModel : MonoBehaviour
{
    private static DataModel instance;

    // Set by every change; cleared when the cloud has the data.
    public static bool dataModelChanged;

    public static bool IsInitialized { get; private set; }

    public static PlayerInfo PlayerInfo { get; private set; }

    public static Inventory Inventory { get; private set; }

    public static RaceManager RaceManager { get; private set; }

    public static UserActionsManager ActionsManager { get; private set; }

    public static PersonalizationManager PersonalizationManager { get; private set; }

    public static RaceParameters RaceParameters { get; private set; }

    void Awake()
    {
        // The first scene loaded again brings another start object: the first one stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        PlayerInfo = new PlayerInfo();
        PlayerInfo.LoadFromLocal();
        // The engine's serializer would have created these.
        if (PlayerInfo.raceCombos == null)
            PlayerInfo.raceCombos = new RaceCombos();

        Inventory = GetComponent<Inventory>();
        if (Inventory == null)
            Inventory = gameObject.AddComponent<Inventory>();
        Inventory.LoadFromLocal();
        if (Inventory.upgrades == null)
            Inventory.upgrades = new List<string>();
        // A first run gets the default car.
        if (Inventory.CurrentCar == null)
            Inventory.ResetInventory();

        RaceManager = new RaceManager();
        RaceManager.LoadFromLocal();

        ActionsManager = GetComponent<UserActionsManager>();
        if (ActionsManager == null)
            ActionsManager = gameObject.AddComponent<UserActionsManager>();
        ActionsManager.LoadFromLocal();

        PersonalizationManager = new PersonalizationManager(PlayerInfo);
        RaceParameters = new RaceParameters();

        ApplySettings();

        IsInitialized = true;
    }

    // The options menus save these; they take effect from the start.
    static void ApplySettings()
    {
        MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat("music_volume", MasterAudio.PlaylistMasterVolume);
        float soundVolume = PlayerPrefs.GetFloat("sound_volume", MasterAudio.MasterVolumeLevel);
        MasterAudio.MasterVolumeLevel = soundVolume;
        NGUITools.soundVolume = soundVolume;
        Constants.Default.RECORDREPLAY = PlayerPrefs.GetInt("RECORDREPLAY", Constants.Default.RECORDREPLAY ? 1 : 0) == 1;
    }

    // Saves the player, inventory, race results and achievements to the cloud as one JSON payload.
    public static void SyncWithCloud()
    {
        var payload = new Dictionary<string, object>();
        payload[PlayerInfo.keyToSave] = PlayerInfo.Save();
        payload[Inventory.keyToSave] = Inventory.Save();
        payload[RaceManager.keyToSave] = RaceManager.Save();
        payload[ActionsManager.keyToSave] = ActionsManager.Save();

        GameServerClient.Save(Json.Serialize(payload), success => {
            if (success)
                dataModelChanged = false;
        });
    }

    // Loads a payload made by SyncWithCloud into the data model and saves it locally.
    public static void UpdateDataModel(string json)
    {
        var payload = Json.Deserialize(json) as Dictionary<string, object>;
        LoadPart(PlayerInfo, payload);
        LoadPart(Inventory, payload);
        LoadPart(RaceManager, payload);
        LoadPart(ActionsManager, payload);
        // The views that show the gold hear of the restored value at once.
        PlayerInfo.Gold = PlayerInfo.Gold;
    }

    static void LoadPart(ISaveable part, Dictionary<string, object> payload)
    {
        object data;
        if (!payload.TryGetValue(part.keyToSave, out data))
            return;

        ((ISerializable)part).Load(data as Dictionary<string, object>);
        part.SaveLocal();
    }
}
