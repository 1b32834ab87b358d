/// <summary>
/// How a revive is paid for: with gold at once, or by watching a video.
/// </summary>
public enum ReviveReason
{
    Gold,
    Video
}
