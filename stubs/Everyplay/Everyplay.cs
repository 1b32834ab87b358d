// Stand-in for the Everyplay replay SDK: a device that supports recording (unless the host sets recordingSupported false); it keeps the recording state and metadata, with no video.
using System.Collections.Generic;

public static class Everyplay
{
    static bool recording;
    static bool paused;

    public static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();
    public static bool hasRecording;
    public static int playedRecordings;
    public static bool recordingSupported = true;

    public static bool IsSupported()
    {
        // This is always true here, while the real Everyplay SDK reports whether the device can
        // run it.
        return true;
    }

    public static bool IsRecordingSupported()
    {
        return recordingSupported;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void StartRecording()
    {
        recording = true;
        paused = false;
        metadata.Clear();
    }

    public static void PauseRecording()
    {
        if (recording)
            paused = true;
    }

    public static void ResumeRecording()
    {
        paused = false;
    }

    public static void StopRecording()
    {
        if (recording)
            hasRecording = true;
        recording = false;
        paused = false;
    }

    public static void SetMetadata(string key, object val)
    {
        metadata[key] = val;
    }

    public static void PlayLastRecording()
    {
        if (hasRecording)
            playedRecordings++;
    }
}
