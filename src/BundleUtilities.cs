/// <summary>
/// Gives the bundle version as a fixed string, always "1.0".
/// </summary>
public static class BundleUtilities
{
    public static string BundleVersion
    {
        get { return "1.0"; }
    }
}
