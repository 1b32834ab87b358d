// Stand-in for NGUI's SpringPanel: only its OnFinished delegate type is used.
public static class SpringPanel
{
    public delegate void OnFinished();
}
