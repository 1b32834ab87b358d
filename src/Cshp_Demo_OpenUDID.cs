/*
 * Shows the device's OpenUDID in a GUIText at start; two buttons set the opt-out flag on or off,
 * then show the value again.
 */
using UnityEngine;
public class Cshp_Demo_OpenUDID : MonoBehaviour {
	/// <summary>
	/// Button strip 50 pixels tall, full screen width, offset 10 right and 30 down.
	/// </summary>
	Rect area = new Rect(10f,30f, Screen.width,50f);
	void Start()
	{
		gameObject.AddComponent("GUIText");
		gameObject.guiText.text = "My iOS Device's Open UDID:   "+OpenUDID.GetUDID();
	}
				
	void OnGUI() {
		GUILayout.BeginArea(area);
		if(GUILayout.Button("Set Opt Out, then Get Value"))
		{
			OpenUDID.setOptOut(true);
			gameObject.guiText.text = "My iOS Device's Open UDID after opting out:   "+OpenUDID.value();
		}
		if(GUILayout.Button("Set Dont Opt Out, then Get Value"))
		{
			OpenUDID.setOptOut(false);
			gameObject.guiText.text = "My iOS Device's Open UDID after opting in:   "+OpenUDID.value();
		}
		GUILayout.EndArea();
	}
}
