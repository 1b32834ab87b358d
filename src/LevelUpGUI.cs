/*
 * Shows the player's level and XP progress on a label and slider, filled from the current and next
 * level thresholds when enabled. SetLevel either sets the slider at once or tweens it. On a
 * level-up it first tweens the slider to 1 and stores the new values, then nextLevel resets the
 * slider to 0, raises levelUpEvent and tweens to the new fraction.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelUpGUI : MonoBehaviour
{
	public static LevelUpGUI instance;
	
	public UILabel label;
	public UISlider slider;
	
	public System.Action<int> levelUpEvent;

	public bool useOnStartInitialize;
	private int newlevel;
	private float newLevelXP;
	private float ownedXP;
	private float newNextLevelXP;
	
	private Tweener twn;
	private float tweenTime=1.5f;
	void OnEnable()
	{
		instance = this;

		PlayerInfo info = DataModel.PlayerInfo;
		LevelManager manager = LevelManager.Instance;

		UserLevel curLevel = manager.GetLevel(info.Level);
		UserLevel nextLevel = manager.GetLevel(info.Level + 1);

		SetLevel(info.Level, curLevel.exp, info.Exp, nextLevel.exp);
	}

	void Start()
	{
	}
	
	[ContextMenu("SetTestXP")]
	public void SetTestXP()
	{
		// Test values inside level 3's 150 to 210 span, with level-up and animation both on.
		SetLevel(3, 150, 187, 210, true, true);
	}
	
	void OnDisable()
	{
		instance = null;
	}

	public void SetLevel(int level, float thisLevelXP, float currentXP, float nextLevelXP, bool levelup=false, bool animate=false)
	{
		if (!animate)
		{
			label.text = "Level "+level.ToString();
			slider.value = GameSystem.mapRange(thisLevelXP, nextLevelXP, 0, 1, currentXP);
			return;
		}
		else
		{
			if (!levelup)
			{
				float newValue = GameSystem.mapRange(thisLevelXP, nextLevelXP, 0, 1, currentXP);
				twn = HOTween.To(slider, tweenTime,
					new TweenParms()
						.Prop("value", newValue)
						.Ease(EaseType.EaseInOutSine)
						.TimeScale(1.0f/Time.timeScale));
			}
			else
			{
				// Held until the fill-to-1 tween completes, when nextLevel reads them.
				this.newlevel = level;
				this.newLevelXP = thisLevelXP;
				this.ownedXP = currentXP;
				this.newNextLevelXP = nextLevelXP;
				twn = HOTween.To(slider, tweenTime,
					new TweenParms()
						.Prop("value", 1)
						.Ease(EaseType.EaseInOutSine)
						.TimeScale(1.0f/Time.timeScale)
						.OnComplete(nextLevel));
			}
		}
	}
	
	void Update()
	{
		if(twn!=null)
		{
			// Keeps the tween at real-time speed while Time.timeScale changes, for example a
			// timeScale of 0.5 gives a tween scale of 2.
			twn.timeScale = 1.0f/Time.timeScale;
		}
	}
	
	void nextLevel()
	{
		label.text = "Level "+newlevel.ToString();
        twn.Kill();
		slider.value = 0;

		if (levelUpEvent != null)
			levelUpEvent(newlevel);

		float newValue = GameSystem.mapRange(newLevelXP, newNextLevelXP, 0, 1, ownedXP);
		twn = HOTween.To(slider, tweenTime,
			     new TweenParms()
			     .Prop("value", newValue)
			     .Ease(EaseType.EaseInOutSine)
			     .TimeScale(1.0f/Time.timeScale));
	}
}
