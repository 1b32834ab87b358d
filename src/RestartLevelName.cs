using UnityEngine;

public class RestartLevelName : MonoBehaviour 
{
    /// <summary>
    /// Points both loaders at the current scene so they restart it.
    /// </summary>
    private void Start()
    {
        LoadLevelOnTBTap restart1 = GetComponent<LoadLevelOnTBTap>();
        if (restart1 != null) 
		    restart1.levelName = Application.loadedLevelName;

        LoadLevelOnClick restart2 = GetComponent<LoadLevelOnClick>(); 
	    if (restart2 != null) 
		    restart2.levelName = Application.loadedLevelName;
    }
}
