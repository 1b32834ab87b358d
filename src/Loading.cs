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

    // A loaded scene starts at normal speed, whatever slow motion the last race left.
    public static void LoadLast()
    {
        Time.timeScale = 1;
        Application.LoadLevel(sceneName);
    }
}
