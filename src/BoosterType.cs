/// <summary>
/// The three booster kinds, health, money and scores, as enum values.
/// </summary>
public enum BoosterType
{
    Health,
    Money,
    Scores
}
