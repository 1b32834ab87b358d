/*
 * Static flags make the first Start in a session only set firstRun. The second shows the brake
 * hint once, fading its alpha to 0 over appearTime seconds and then deactivating it, and later
 * runs show nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class UseBrakeNotification : MonoBehaviour
{
	static bool firstRun = false;
	static bool showed = false;
	public UISprite useBrakes;
	public float appearTime = 7;

	IEnumerator Start()
	{
	    if (!firstRun)
	    {
	        firstRun = true;
	        yield break;
	    }
		if (showed)
			yield break;
		showed=true;
		useBrakes.gameObject.SetActive(true);
		HOTween.To(useBrakes,appearTime,new TweenParms().Prop("alpha",0).Ease(EaseType.Linear).OnComplete(delegate(TweenEvent data) 
		{
			useBrakes.gameObject.SetActive(false);
		}));
	}

	
}
