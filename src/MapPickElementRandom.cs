/*
 * Map marker that goes away on its own. Appear starts a countdown and a progress bar, Update
 * counts it down each frame, and Disappear stops it.
 */
using UnityEngine;

public class MapPickElementRandom : MapPickElement
{
    public UISprite ProgressSprite;
    protected bool shouldCounttime;
    protected float timer = 5;

    public override void Appear(bool animate = true, float fill = 1)
    {
         base.Appear(animate, fill);
         shouldCounttime = true;
         // fill sets the share of time left, e.g. timeToDisappear 10 and fill 0.4 give 4 seconds
         // and a bar at 0.4.
         timer = timeToDisappear * fill;
         ProgressSprite.fillAmount = timer/timeToDisappear;
    }

    public override void Disappear()
    {
        base.Disappear();
        shouldCounttime = false;
    }

    public override void Update()
    {
        if (shouldCounttime)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                Disappear();
            }
            else
            {
                UpdateProgressGUI(timer/timeToDisappear);
            }
        }
    }

    private void UpdateProgressGUI(float percent)
    {
        ProgressSprite.fillAmount = percent;
    }
}
