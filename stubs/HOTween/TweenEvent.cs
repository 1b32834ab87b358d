// Stand-in for HOTween's TweenEvent: what a TweenCallbackWParms receives, with the extra parameters given to OnComplete.
namespace Holoville.HOTween
{
    public class TweenEvent
    {
        public readonly object[] parms;

        public TweenEvent(object[] parms)
        {
            this.parms = parms;
        }
    }
}
