// Stand-in for Master Audio's PlaylistController: each enabled one is listed in Instances and steps through its songs.
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
    static readonly List<PlaylistController> instances = new List<PlaylistController>();

    public AudioClip[] songs = new AudioClip[0];

    int current;

    public static List<PlaylistController> Instances
    {
        get { return instances; }
    }

    public AudioClip CurrentPlaylistClip
    {
        get { return songs.Length > 0 ? songs[current] : null; }
    }

    public void PlayNextSong()
    {
        if (songs.Length > 0)
            current = (current + 1) % songs.Length;
    }

    void OnEnable()
    {
        instances.Add(this);
    }

    void OnDisable()
    {
        instances.Remove(this);
    }
}
