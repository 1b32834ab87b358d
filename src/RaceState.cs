/// <summary>
/// The six states a race can be in.
/// </summary>
public enum RaceState
{
    Playing,
    Paused,
    Killed,
    Aborted,
    Finished,
    Stopped
}
