/*
 * Slides the object to the world position of showGO or hideGO with a HOTween tween, or jumps to
 * hideGO at once. showed changes when the move starts, not when it ends.
 */
using UnityEngine;
using Holoville.HOTween;

public class Showable : MonoBehaviourExt
{
	public GameObject showGO;
	public GameObject hideGO;

	public bool showed = true;

	public EaseType easeType = EaseType.EaseInOutSine;
	public float time = 0.3f;

	[ContextMenu("Show")]
	public void Show()
	{
		// Target positions are read at call time, so moving the markers changes later tweens.
		HOTween.To(transform, time, new TweenParms().Prop("position", showGO.transform.position).Ease(easeType));
		showed = true;
	}
	
	[ContextMenu("Hide")]
	public void Hide()
	{
        HOTween.To(transform, time, new TweenParms().Prop("position", hideGO.transform.position).Ease(easeType));
		showed = false;
	}

    public void HideImmediate()
    {
        transform.position = hideGO.transform.position;
        showed = false;
    }

	public void SetState(bool newState)
	{
		if ( newState )
		{
			Show();
		}
		else
		{
			Hide();
		}
	}
}
