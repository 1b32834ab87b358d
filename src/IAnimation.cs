using System;
using UnityEngine;

// Base of the finish window's animations: StartAnimation runs one, AnimationFinished tells its end.
public abstract class IAnimation : MonoBehaviour
{
    public abstract event Action<IAnimation> AnimationFinished;

    public abstract void StartAnimation();
}
