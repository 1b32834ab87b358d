using UnityEngine;

/// <summary>
/// Hands this UITexture to GamePlayManager as its glass texture, and bloodTexture as its blood
/// texture. Without a GamePlayManager nothing happens.
/// </summary>
public class CrashTexture : MonoBehaviour
{
	public UITexture bloodTexture;

	// Use this for initialization
	void Start ()
	{
        if (GamePlayManager.instance != null)
		GamePlayManager.instance.glassTexture = GetComponent<UITexture>();
        if (GamePlayManager.instance != null)
		GamePlayManager.instance.bloodTexture = bloodTexture;
	}
	
}
