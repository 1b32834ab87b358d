using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Shows the pursuit level as that many lit stars.
/// </summary>
public class CopStarsGuiManager : MonoBehaviour
{
	public static CopStarsGuiManager instance;

	public UISprite[] stars;

	int shownLevel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// With animate, newly lit stars fade in over half a second.
	/// </summary>
	public void SetPursuitLevel(int level, bool animate)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			bool lit = i < level;
			if (lit && animate && i >= shownLevel)
			{
				stars[i].alpha = 0f;
				HOTween.To(stars[i], 0.5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear));
			}
			stars[i].gameObject.SetActive(lit);
		}
		shownLevel = level;
	}
}
