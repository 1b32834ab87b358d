using UnityEngine;

public static class Loading
{
    // The scene LoadLast loads.
    public static string sceneName;

    public static void LoadScene(string sceneName)
    {
        Loading.sceneName = sceneName;
        LoadLast();
    }

    public static void LoadLast()
    {
        Application.LoadLevel(sceneName);
    }
}
