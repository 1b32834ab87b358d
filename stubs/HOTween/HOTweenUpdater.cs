// Part of the HOTween stand-in: the hidden component that advances every running tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    internal class HOTweenUpdater : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (tweener.Step(Time.deltaTime))
                    tweens.Remove(tweener);
            }
        }
    }
}
