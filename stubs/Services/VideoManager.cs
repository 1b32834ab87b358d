// Stand-in for the rewarded-video service: a video is there (unless the host says not) and is watched to the end at once.
using System;

public static class VideoManager
{
    public static int watchedVideos;
    // A host may set this false for a device with no video to show.
    public static bool videoAvailable = true;

    public static bool CanShowVideo()
    {
        return videoAvailable;
    }

    public static void ShowVideo(Action onWatched)
    {
        if (!videoAvailable)
            return;
        watchedVideos++;
        if (onWatched != null)
            onWatched();
    }
}
