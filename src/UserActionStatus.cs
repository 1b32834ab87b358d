/// <summary>
/// Three user action states, with default values 0, 1 and 2.
/// </summary>
public enum UserActionStatus
{
    InProgress,
    Done,
    Bought
}
