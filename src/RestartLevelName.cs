/*
 * Points any level loader on this object, by tap or by click, at the scene currently loaded, so
 * using it reloads the same scene.
 */
using UnityEngine;

public class RestartLevelName : MonoBehaviour 
{
    private void Start()
    {
        LoadLevelOnTBTap tapLoader = GetComponent<LoadLevelOnTBTap>();
        if (tapLoader != null) 
		    tapLoader.levelName = Application.loadedLevelName;

        LoadLevelOnClick clickLoader = GetComponent<LoadLevelOnClick>(); 
	    if (clickLoader != null) 
		    clickLoader.levelName = Application.loadedLevelName;
    }
}
