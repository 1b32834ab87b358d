/// <summary>
/// Three user action checker kinds, with default values 0, 1 and 2.
/// </summary>
public enum UserActionCheckerType
{
    OneRaceMax,
    Sum,
    SumOneRace
}
