/*
 * Controls the revive prompt after a crash. Show either goes straight to the finish window when
 * video revives are all used, or reveals three prompt objects. HideAndContinue hides them after a
 * successful revive. HideAndShowFinishWindow hides them, closes every window and fades in the
 * finish window, then may offer a login. WaitForContinue sets waitFlag, which blocks the
 * non-forced finish path until HideAndContinue clears it.
 */
using Holoville.HOTween;
using I2.Loc;
using ME;
using UnityEngine;
using Window=ME.Window;

public class ReviveManager : MonoBehaviour
{
	
	public static ReviveManager Instance
	{ get; private set; }
	
	public Showable reviveFreeGO;
	public Showable reviveGoldGO;
	public Showable AbortRaceGO;
	
	private bool isShown;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void Show()
	{
		isShown = true;
		if (DataModel.RaceManager.CurrentRace.CanRevive(ReviveReason.Video) == ReviveStatus.AllUsed)
		{
			// isShown was just set and waitFlag is left as it is, so the non-forced call goes
			// ahead unless a WaitForContinue is still pending.
			HideAndShowFinishWindow(false);
			return;
		}
		
		reviveFreeGO.gameObject.SetActive(true);
		reviveFreeGO.Show();
		reviveGoldGO.gameObject.SetActive(true);
		reviveGoldGO.Show();
		AbortRaceGO.gameObject.SetActive(true);
		AbortRaceGO.Show();
	}
	
	private bool waitFlag;
	
	public void HideAndShowFinishWindow(bool force = false)
	{
		if ((!isShown || waitFlag)&&!force)
		{
			return;
		}
		SetOnPlace();
		// Closes the most recent window until none remain; the loop ends only if Hide(0f) lowers
		// the count.
		while (Windows.GetCountCreated() > 0)
		{
			Windows.GetLastWindow().Hide(0f);
		}
		Window finishWindow = Windows.Show(Windows.WindowType.FinishGame);
		UIPanel panel = finishWindow.GetComponentInChildren<UIPanel>();
		
		FadeOutGUI.instance.gameObject.SetActive (true);
		FadeOutGUI.instance.FadeIn (0.3f);
		// The panel starts invisible and fades to full alpha over 0.1 seconds.
		panel.alpha = 0f;
		HOTween.To(panel,0.1f,new TweenParms().Prop("alpha",1).Ease(EaseType.Linear));

		ShowLoginWindow();
	}
	
	public void ShowLoginWindow()
	{
		if (SocialPlayer.IsLogined||!UserActionsManager.showLoginToGP)
			return;
		// The flag is cleared here, so later calls skip the prompt; a nonzero "loginToGP" pref
		// also suppresses it.
		UserActionsManager.showLoginToGP = false;
		int neverShowLogin = PlayerPrefs.GetInt("loginToGP", 0);
		if (neverShowLogin == 0)
		{
			Windows.Show(Windows.WindowType.LoginToSocialWindow);
		}
		
	}
	
	public void WaitForContinue()
	{
		waitFlag = true;
		// Also unpauses, restoring the time scale stored by PauseManager.
		PauseManager.setPause(false);
	}
	
	public void HideAndContinue()
	{
		if (!isShown)
			return;
		SetOnPlace();
		waitFlag = false;
	}
	
	private void SetOnPlace()
	{
		isShown = false;
		reviveFreeGO.HideImmediate();
		reviveFreeGO.gameObject.SetActive(false);
		reviveGoldGO.HideImmediate();
		reviveGoldGO.gameObject.SetActive(false);
		AbortRaceGO.HideImmediate();
		AbortRaceGO.gameObject.SetActive(false);
	}
	
}
