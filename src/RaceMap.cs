/// <summary>
/// Race maps: three settings, each in a day and a night version.
/// </summary>
public enum RaceMap
{
    WinterDay,
    WinterNight,
    DesertDay,
    DesertNight,
    CityDay,
    CityNight
}
