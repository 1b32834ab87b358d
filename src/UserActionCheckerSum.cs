/// <summary>
/// Adds each count to progress and reports done once the total reaches the requirement.
/// </summary>
public class UserActionCheckerSum : IUserActionChecker {

    public bool UpdateProgress(UserAction action, int count) {
        action.Progress += count;
        return action.Progress >= action.requirement;
    }

    public void Reset(UserAction action) {
    }
}
