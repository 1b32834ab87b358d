using UnityEngine;

// Starts the finish window's animations in order, each when the one before it has finished.
public class AnimationSequence : MonoBehaviour
{
    public IAnimation[] animations;

    void Start()
    {
        for (int i = 1; i < animations.Length; i++)
        {
            IAnimation next = animations[i];
            animations[i - 1].AnimationFinished += finished => next.StartAnimation();
        }
        animations[0].StartAnimation();
    }
}
