// Stand-in for Master Audio's GroupBus: a named bus with its volume, which may be fading.
public class GroupBus
{
    public string busName;
    public float volume = 1f;

    internal float fadeTarget;
    internal float fadeSpeed;
}
