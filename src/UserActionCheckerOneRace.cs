/// <summary>
/// Each count replaces progress, so one value must reach the requirement; Reset zeroes it.
/// </summary>
public class UserActionCheckerOneRace : IUserActionChecker {

    public bool UpdateProgress(UserAction action, int count) {
        action.Progress = count;
        return action.Progress >= action.requirement;
    }

    public void Reset(UserAction action) {
        action.Progress = 0;
    }
}
