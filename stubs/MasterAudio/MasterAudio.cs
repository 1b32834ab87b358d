// Stand-in for Master Audio: keeps the volumes and buses, fades buses over real time and plays nothing audible.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
    public static float MasterVolumeLevel { get; set; } = 1f;
    public static float PlaylistMasterVolume { get; set; } = 1f;

    public static readonly List<GroupBus> groupBuses = new List<GroupBus>();
    public static readonly List<string> playedSounds = new List<string>();

    static MasterAudio fader;

    public static GroupBus GrabBusByName(string busName)
    {
        GroupBus bus = groupBuses.Find(b => b.busName == busName);
        // A name with no bus creates and registers a new one here, whereas Master Audio's
        // GrabBusByName returns null for it.
        if (bus == null)
        {
            bus = new GroupBus { busName = busName };
            groupBuses.Add(bus);
        }
        return bus;
    }

    public static void FadeBusToVolume(string busName, float newVolume, float fadeTime)
    {
        GroupBus bus = GrabBusByName(busName);
        if (fadeTime <= 0f)
        {
            bus.volume = newVolume;
            bus.fadeSpeed = 0f;
            return;
        }
        bus.fadeTarget = newVolume;
        bus.fadeSpeed = Mathf.Abs(newVolume - bus.volume) / fadeTime;
        if (fader == null)
        {
            GameObject go = new GameObject("MasterAudio");
            DontDestroyOnLoad(go);
            fader = go.AddComponent<MasterAudio>();
        }
    }

    public static bool PlaySoundAndForget(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null)
    {
        playedSounds.Add(sType);
        return true;
    }

    void Update()
    {
        foreach (GroupBus bus in groupBuses)
        {
            if (bus.fadeSpeed > 0f)
            {
                float step = bus.fadeSpeed * Time.unscaledDeltaTime;
                if (Mathf.Abs(bus.fadeTarget - bus.volume) <= step)
                {
                    bus.volume = bus.fadeTarget;
                    bus.fadeSpeed = 0f;
                }
                else
                    bus.volume += bus.volume < bus.fadeTarget ? step : -step;
            }
        }
    }
}
