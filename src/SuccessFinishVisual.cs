/*
 * Finish animation. It sets the title and, when stars were earned, shows the flag, switches to the
 * finish camera and lights one star per second of unscaled time. AnimationFinished fires once,
 * after the last star, or on the first update when there are none.
 */
using System;
using UnityEngine;

using ME;

public class SuccessFinishVisual : IAnimation
{
    public Camera flagCamera;
    public GameObject flagObject;
    public FinishWindowManager finishManager;

    private bool started;
    private float timer;
    private int starsShown;

    private bool calledFinish;

    public int starsEarned { get; private set; }

    public override event Action<IAnimation> AnimationFinished;

    /// <summary>
    /// The timer resets but starsShown does not, so stars already set are not set again.
    /// </summary>
    public void Activate(int starsCount)
    {
        this.flagObject.SetActive(true);
        this.flagCamera.enabled = true;
        starsEarned = starsCount;
		timer = 0;
        this.calledFinish = false;

        FinishCameraEnabler.Instance.Activate();
    }

    public override void StartAnimation()
    {
        int stars = RaceMode.Stars;
        this.finishManager.Finished(stars > 0);

        if (stars > 0)
        {
            this.Activate(stars);
        }

        this.started = true;
    }

	void Update ()
	{
        if (!this.started)
        {
            return;
        }

		timer += Time.unscaledDeltaTime;

		// For example, with 3 stars earned, stars 0, 1 and 2 light at about 1, 2 and 3 seconds,
		// and the next update raises AnimationFinished.
		if(starsShown < starsEarned)
		{
			if(timer >= 1)
			{
				finishManager.SetStar(starsShown);
				timer = 0;
				starsShown++;
			}
        }
        else if (!this.calledFinish)
        {
            this.calledFinish = true;
            this.AnimationFinished.CallCallback(this);
        }
	}
}
