// Stand-in for HOTween's EaseType: the curves the game uses, EaseOutQuart being the default.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseOutSine,
        EaseInOutSine,
        EaseOutExpo,
        EaseOutQuart,
    }
}
