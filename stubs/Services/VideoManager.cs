// Stand-in for the rewarded-video service: a video is always there and is watched to the end at once.
using System;

public static class VideoManager
{
    public static int watchedVideos;

    public static bool CanShowVideo()
    {
        return true;
    }

    public static void ShowVideo(Action onWatched)
    {
        watchedVideos++;
        if (onWatched != null)
            onWatched();
    }
}
