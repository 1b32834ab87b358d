using UnityEngine;

public static class GameSingleton
{
    /// <summary>
    /// A touch reaches the scene only while no window is open over it.
    /// </summary>
    public static bool NGUIGlobalFilter(Vector2 position)
    {
        return ME.Windows.GetCountCreated() == 0;
    }
}
