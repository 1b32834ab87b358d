/*
 * SetNumber sets up a count that Update moves forward each frame, writing the rounded in-between
 * value. Complete writes the exact target and passes the counter to CompleteEvent.
 */
using System;
using UnityEngine;

// Counts its label from one number to another over unscaled time.
public class LabelCounter : MonoBehaviour
{
    public UILabel label;

    public Action<LabelCounter> CompleteEvent;

    private int from;
    private int number;
    private float time;
    private float elapsed;
    private bool counting;

    public void SetNumber(int number, float time, int from, bool animate)
    {
        this.number = number;
        this.from = from;
        this.time = time;
        elapsed = 0;

        // With no animation or a time of zero or less, the label jumps to number and the
        // completion event still fires.
        if (!animate || time <= 0)
        {
            Complete();
            return;
        }

        label.text = from.ToString();
        counting = true;
    }

    void Update()
    {
        if (!counting)
            return;

        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= time)
        {
            Complete();
            return;
        }
        // For example, counting from 0 to 100 over 2 s, the label reads 25 after 0.5 s.
        label.text = Mathf.RoundToInt(Mathf.Lerp(from, number, elapsed / time)).ToString();
    }

    void Complete()
    {
        counting = false;
        label.text = number.ToString();
        CompleteEvent.CallCallback(this);
    }
}
