/// <summary>
/// Adds each count to progress like a sum, but Reset sets it back to zero.
/// </summary>
public class UserActionCheckerSumOneRace : IUserActionChecker {

    public bool UpdateProgress(UserAction action, int count) {
        action.Progress += count;
        return action.Progress >= action.requirement;
    }

    public void Reset(UserAction action) {
        action.Progress = 0;
    }
}
