// Stand-in for HOTween's TweenDelegate: the OnComplete callback types.
namespace Holoville.HOTween
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();

        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
