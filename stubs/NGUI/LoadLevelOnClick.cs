// Stand-in for NGUI's example script LoadLevelOnClick: a click loads levelName.
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
    public string levelName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(levelName))
            Application.LoadLevel(levelName);
    }
}
