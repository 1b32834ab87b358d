/*
 * Drives the finish window. It sets a finished or crashed title and lights stars one at a time
 * with an effect, a sound and a shake. It also shows a level-up effect when LevelUpGUI raises its
 * event.
 */
using UnityEngine;
using Holoville.HOTween;

public class FinishWindowManager : MonoBehaviour 
{
    public static FinishWindowManager instance;

	public UILabel Title;
	public UISprite[] stars;

	public Transform background;

	public AudioSource soundSource;
	public GameObject StarVfx;
	public GameObject LevelUpVfx;

    public LevelUpGUI LevelUpManager;
	// Use this for initialization
	void Start () 
    {
	    // Instance is set in Start rather than Awake, so it is still null during other scripts'
	    // Awake calls.
	    FinishWindowManager.instance = this;
        if (LevelUpManager != null)
        {
            this.LevelUpManager.levelUpEvent += LevelUpVFX;
        }
	}

	public void Finished(bool success)
	{
		// success picks between the two localization keys for the title.
		Title.text = Localization.Get(success ? "FinishedKey" : "CrashedKey");
	}

    /// <summary>
    /// starIndex counts from 0. The shake ignores time scale, so it still plays when
    /// time is paused.
    /// </summary>
    public void SetStar (int starIndex )
	{
		stars[starIndex].spriteName = "Star";
		Instantiate(StarVfx,stars[starIndex].transform.position,Quaternion.identity);
		soundSource.Play();
		iTween.ShakePosition(background.gameObject,iTween.Hash("x",0.03F,"y",0.03F,"time",0.2F, "ignoretimescale",true));
	}

    private void LevelUpVFX(int level)
    {
        LevelUpVfx.SetActive(true);
    }
}
