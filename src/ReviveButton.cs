using UnityEngine;

// A revive button of the crash overlay: revives for gold at once, or for video once it is watched.
public class ReviveButton : MonoBehaviour
{
	public ReviveReason reason;

	void OnClick()
	{
		if (reason == ReviveReason.Gold)
		{
			GamePlayManager.instance.ReviveCar(reason);
			return;
		}
		if (!VideoManager.CanShowVideo())
			return;
		ReviveManager.Instance.WaitForContinue();
		VideoManager.ShowVideo(() => GamePlayManager.instance.ReviveCar(reason));
	}
}
