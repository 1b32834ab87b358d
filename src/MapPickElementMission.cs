/// <summary>
/// Mission marker that shows a level warning instead of opening when the player's level is below
/// minLevel.
/// </summary>
public class MapPickElementMission : MapPickElement
{
    public int minLevel;

    public override void OnClick()
    {
        if (minLevel > DataModel.PlayerInfo.Level)
        {
            WindowNoLevel.ShowNoLevel(minLevel);
            return;
        }

        base.OnClick();
    }
}
