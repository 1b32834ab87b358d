/*
 * Hides itself when no video can be shown; otherwise the video callback adds 500 gold.
 */
using UnityEngine;

public class ButtonFreeStuff : MonoBehaviour
{
    void Start()
    {
		if (!VideoManager.CanShowVideo()) 
		{
			gameObject.SetActive(false);
		}
    }

	void OnClick() 
	{
		VideoManager.ShowVideo (() =>
		{
			PlayerInfo info = DataModel.PlayerInfo;
			info.Gold += 500;
		});
	}
}
