/// <summary>
/// Receives counts of user actions through UpdateProgress, and Reset per action.
/// </summary>
public interface IUserActionChecker
{
    bool UpdateProgress(UserAction action, int count);
    void Reset(UserAction action);
}
