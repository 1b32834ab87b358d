/*
 * On click, stores 1 under the PlayerPrefs key named by prefsKey.
 */
using UnityEngine;

public class ButtonShowNever : MonoBehaviour
{
	public string prefsKey = "loginToGP";
	
	private void OnClick()
	{
		PlayerPrefs.SetInt(prefsKey,1);
	}
}
