using UnityEngine;

/// <summary>
/// Hands this UITexture to GamePlayManager as its glass texture. Without a GamePlayManager nothing
/// happens.
/// </summary>
public class CrashTexture : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
        if (GamePlayManager.instance != null)
		GamePlayManager.instance.glassTexture = GetComponent<UITexture>();
	}
	
}
