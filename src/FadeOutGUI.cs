using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A full-screen cover that fades in behind the finish window; hidden until then.
/// </summary>
public class FadeOutGUI : MonoBehaviour
{
	public static FadeOutGUI instance;

	public UISprite cover;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void FadeIn(float time)
	{
		cover.alpha = 0f;
		HOTween.To(cover, time, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));
	}
}
