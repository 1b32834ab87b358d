/*
 * On click, moves the scroll view loader forward or back as forward says.
 */
using UnityEngine;

public class SwitchButtons : MonoBehaviour 
{
	public bool forward;
	public ScrollViewLoader scrollViewLoader;

	void OnClick()
	{
		scrollViewLoader.MoveNext(forward);
	}
}
