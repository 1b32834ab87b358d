// Stand-in for HOTween's HOTween class: starts tweens that a hidden component updates every frame.
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static HOTweenUpdater updater;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("HOTween");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<HOTweenUpdater>();
            }
            Tweener tweener = new Tweener(p_target, p_duration, p_parms);
            updater.tweens.Add(tweener);
            return tweener;
        }
    }
}
