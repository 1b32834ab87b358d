/// <summary>
/// Results a revive attempt can report: Success, AllUsed or NoGold.
/// </summary>
public enum ReviveStatus
{
    Success,
    AllUsed,
    NoGold
}
